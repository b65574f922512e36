/*
 * Plays the seventeenth mission to success by painting the rocket and suiting up the man, and to
 * failure by tapping a star four times.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission17Tests : GameTest
    {
        [Fact]
        public void PaintedRocketAndSpaceSuitLaunchTheManAndSucceed()
        {
            Mission17 mission = Play<Mission17>(MissionName.Mission17);
            // Panel2 starts hidden so its showing after the launch can be checked.
            mission.Panel2.SetActive(false);
            Give("M17PaintBucket");
            Bag.Btn_SelectItem("M17PaintBucket");
            mission.Btn_Rockets();
            mission.Btn_Star(0);
            Wait(1);
            Give("M17SpaceSuit");
            Bag.Btn_SelectItem("M17SpaceSuit");
            mission.Btn_Man();
            // M4Takeout is not given, so the bag already holds it by this step.
            Bag.Btn_SelectItem("M4Takeout");
            mission.Btn_Man();
            Wait(5);
            Assert.True(mission.Panel2.activeSelf);
            mission.Succ(); // the scene's space panel ends the mission
            AssertResult("Succ Mission17");
            // Success sets saved progress to 28.
            Assert.Equal(28, GameDataManager.Mission);
        }

        [Fact]
        public void FourStarTapsBringTheMeteoriteAndFailWithItsCollect()
        {
            Mission17 mission = Play<Mission17>(MissionName.Mission17);
            for (int i = 0; i < 4; i++) mission.Btn_Star(1);
            Wait(2.5f);
            // Failure code 52 saves CollectM27.
            AssertResult("Fail 52 Mission17");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM27", "0"));
        }
    }
}
