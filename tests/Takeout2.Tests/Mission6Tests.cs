/*
 * Plays Mission6, where the cloud button is tapped to switch between night and day. Giving M6Apple
 * in the night and tapping the cloud again before handing it to the man succeeds with a mission
 * value of 16. Handing it over without the second tap gives fail 26 and CollectM15.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission6Tests : GameTest
    {
        [Fact]
        public void AppleFromTheNightGivenByDaySucceeds()
        {
            Mission6 mission = Play<Mission6>(MissionName.Mission6);
            mission.Btn_Cloud();
            Give("M6Apple");
            mission.Btn_Cloud();
            Bag.Btn_SelectItem("M6Apple");
            mission.Btn_Man();
            Wait(2.7f);
            AssertResult("Succ Mission6");
            Assert.Equal(16, GameDataManager.Mission);
        }

        [Fact]
        public void AppleGivenInTheDarkFailsWithItsCollect()
        {
            Mission6 mission = Play<Mission6>(MissionName.Mission6);
            mission.Btn_Cloud();
            Give("M6Apple");
            Bag.Btn_SelectItem("M6Apple");
            mission.Btn_Man();
            Wait(2.7f);
            AssertResult("Fail 26 Mission6");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM15", "0"));
        }
    }
}
