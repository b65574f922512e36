/*
 * Plays Mission4 with M4Takeout selected and no Give. Taking the takeout to the hair succeeds with
 * a mission value of 2. Taking it to the man waits 9 and expects fail 0 and CollectM1.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission4Tests : GameTest
    {
        [Fact]
        public void TakeoutToTheHairSucceedsAndUnlocksPlaceThree()
        {
            Mission4 mission = Play<Mission4>(MissionName.Mission4);
            Bag.Btn_SelectItem("M4Takeout");
            mission.Btn_Hair();
            Wait(4);
            AssertResult("Succ Mission4");
            Assert.Equal(2, GameDataManager.Mission);
        }

        [Fact]
        public void TakeoutToTheManFailsWithItsCollect()
        {
            Mission4 mission = Play<Mission4>(MissionName.Mission4);
            Bag.Btn_SelectItem("M4Takeout");
            mission.Btn_Man();
            Wait(9);
            AssertResult("Fail 0 Mission4");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM1", "0"));
        }
    }
}
