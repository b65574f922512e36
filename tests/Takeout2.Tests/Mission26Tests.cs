/*
 * Plays Mission26. Giving M10Grass to the man and then M10Box succeeds with a mission value of 6,
 * and the two hand-overs come with no wait between them. The box alone, in daylight, gives fail 10
 * and sets CollectM5.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission26Tests : GameTest
    {
        [Fact]
        public void GrassBringsNightThenBoxSucceeds()
        {
            Mission26 mission = Play<Mission26>(MissionName.Mission26);
            Give("M10Grass");
            Give("M10Box");
            Bag.Btn_SelectItem("M10Grass");
            mission.Btn_Man();
            Bag.Btn_SelectItem("M10Box");
            mission.Btn_Man();
            Wait(5);
            AssertResult("Succ Mission26");
            Assert.Equal(6, GameDataManager.Mission);
        }

        [Fact]
        public void BoxInDaylightFailsWithItsCollect()
        {
            Mission26 mission = Play<Mission26>(MissionName.Mission26);
            Give("M10Box");
            Bag.Btn_SelectItem("M10Box");
            mission.Btn_Man();
            Wait(3);
            AssertResult("Fail 10 Mission26");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM5", "0"));
        }
    }
}
