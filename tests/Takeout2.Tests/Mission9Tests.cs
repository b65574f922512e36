/*
 * Plays Mission9, where WearAndGiveBox puts M9BambooDragonfly on the man and leaves M9Box
 * selected. Opening the clasp and taking off the helmet before that, then tapping the man,
 * succeeds with a mission value of 15. The box given with the clasp shut fails with 1 and
 * CollectM14. With the helmet tapped only after the box is selected, it fails with 24.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission9Tests : GameTest
    {
        [Fact]
        public void ClaspOpenHelmetOffBambooDragonflyThenTheBoxSucceeds()
        {
            Mission9 mission = Play<Mission9>(MissionName.Mission9);
            mission.Btn_SafetyClasp();
            mission.Btn_Helmet();
            WearAndGiveBox(mission);
            mission.Btn_Man();
            Wait(5.2f);
            AssertResult("Succ Mission9");
            Assert.Equal(15, GameDataManager.Mission);
        }

        [Fact]
        public void BoxWithTheClaspShutFailsWithItsCollect()
        {
            Mission9 mission = Play<Mission9>(MissionName.Mission9);
            Give("M9Box");
            Bag.Btn_SelectItem("M9Box");
            mission.Btn_Man();
            Wait(2.7f);
            AssertResult("Fail 1 Mission9");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM14", "0"));
        }

        [Fact]
        public void BoxOnTheHelmetStillWornFails()
        {
            Mission9 mission = Play<Mission9>(MissionName.Mission9);
            mission.Btn_SafetyClasp();
            WearAndGiveBox(mission);
            // Here the selected box goes to the helmet and not to the man.
            mission.Btn_Helmet();
            Wait(7.2f);
            AssertResult("Fail 24 Mission9");
        }

        private static void WearAndGiveBox(Mission9 mission)
        {
            Give("M9BambooDragonfly");
            Bag.Btn_SelectItem("M9BambooDragonfly");
            mission.Btn_Man();
            Give("M9Box");
            Bag.Btn_SelectItem("M9Box");
        }
    }
}
