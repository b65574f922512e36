/*
 * Plays Mission23, where each step gives, selects and uses an item on the man through Use. The oil
 * comes first and leaves M3EmptyBarrel in the bag. The hot dog, M3Water and M3BottledWater then
 * lead to success with no fail line in the output and a mission value of 9. Stopping after the hot
 * dog gives fail 14 and CollectM8.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission23Tests : GameTest
    {
        private static void Use(string item, Mission23 mission)
        {
            Give(item);
            Bag.Btn_SelectItem(item);
            mission.Btn_Man();
        }

        [Fact]
        public void OilThenHotDogWithWaterOnTheWaySucceeds()
        {
            Mission23 mission = Play<Mission23>(MissionName.Mission23);
            Use("M3BarrelsOfOil", mission);
            Wait(1.5f);
            Assert.True(Bag.ConatinsItem("M3EmptyBarrel"));
            Use("M3HotDog", mission);
            Wait(5);
            Use("M3Water", mission);
            Wait(3);
            Use("M3BottledWater", mission);
            Wait(6);
            AssertResult("Succ Mission23");
            Assert.DoesNotContain("Result: Fail", Output);
            Assert.Equal(9, GameDataManager.Mission);
        }

        [Fact]
        public void RidingWithoutWaterFailsOfThirstWithItsCollect()
        {
            Mission23 mission = Play<Mission23>(MissionName.Mission23);
            Use("M3BarrelsOfOil", mission);
            Wait(1.5f);
            Use("M3HotDog", mission);
            Wait(9);
            AssertResult("Fail 14 Mission23");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM8", "0"));
        }
    }
}
