/*
 * Plays Mission3. A hot dog given before the oil does not end the mission; M3BarrelsOfOil followed
 * by a second hot dog then succeeds with a mission value of 26. M3Smoke to the man gives fail 19
 * and CollectM25.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission3Tests : GameTest
    {
        [Fact]
        public void HotDogAfterTheOilSucceeds()
        {
            Mission3 mission = Play<Mission3>(MissionName.Mission3);
            Give("M3HotDog");
            Give("M3BarrelsOfOil");
            Bag.Btn_SelectItem("M3HotDog");
            mission.Btn_Man();
            Wait(2);
            // IsEnd is still false after the first hot dog, so giving it out of order is not a
            // failure.
            Assert.False(mission.IsEnd);
            Bag.Btn_SelectItem("M3BarrelsOfOil");
            mission.Btn_Man();
            Wait(1.5f);
            Bag.Btn_SelectItem("M3HotDog");
            mission.Btn_Man();
            Wait(2);
            AssertResult("Succ Mission3");
            Assert.Equal(26, GameDataManager.Mission);
        }

        [Fact]
        public void SmokeToTheManFailsWithItsCollect()
        {
            Mission3 mission = Play<Mission3>(MissionName.Mission3);
            Give("M3Smoke");
            Bag.Btn_SelectItem("M3Smoke");
            mission.Btn_Man();
            Wait(1.5f);
            AssertResult("Fail 19 Mission3");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM25", "0"));
        }
    }
}
