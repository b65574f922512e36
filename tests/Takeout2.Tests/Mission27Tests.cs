/*
 * Plays Mission27 from a shared start and a shared ending. At the start the scissors cut twice at
 * the oil drum, which leaves M10IronSheet in the bag. At the end M10Box goes to the creeping man,
 * and the test expects success. One path puts the iron sheet and then the helmet on the man. The
 * other also puts him in the patchless drum and hands the helmet to the man in the drum. Further
 * tests check which drum the man in the drum hands back, and that the box given to the unprotected
 * man fails with 34 and CollectM19.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission27Tests : GameTest
    {
        [Fact]
        public void IronSheetAndHelmetThenTheBoxSucceeds()
        {
            Mission27 mission = CutTheIronSheet();
            Bag.Btn_SelectItem("M10IronSheet");
            mission.Btn_Man();
            Give("M10Helmet");
            Bag.Btn_SelectItem("M10Helmet");
            mission.Btn_Man();
            BoxToTheCreepingManSucceeds(mission);
        }

        [Fact]
        public void HelmetToTheManInTheDrumThenTheBoxSucceeds()
        {
            Mission27 mission = CutTheIronSheet();
            mission.Btn_OilDrum(); // the drum, now without its patch
            Bag.Btn_SelectItem("M10IronSheet");
            mission.Btn_Man();
            Bag.Btn_SelectItem("M10OilDrumWithoutPatch");
            mission.Btn_Man();
            Give("M10Helmet");
            Bag.Btn_SelectItem("M10Helmet");
            mission.Btn_ManOilDrum();
            BoxToTheCreepingManSucceeds(mission);
        }

        [Fact]
        public void TheManInTheDrumHandsBackTheDrumHeWasGiven()
        {
            Mission27 mission = Play<Mission27>(MissionName.Mission27);
            Give("M4Scissors");
            Bag.Btn_SelectItem("M4Scissors");
            mission.Btn_OilDrum();
            // The second tap comes with the scissors still selected. The asserts then show that
            // the man in the drum returns the patched drum he was given and no patchless one.
            mission.Btn_OilDrum();
            Bag.Btn_SelectItem("M10OilDrumWithPatch");
            mission.Btn_Man();
            mission.Btn_ManOilDrum();
            Assert.True(Bag.ConatinsItem("M10OilDrumWithPatch"));
            Assert.False(Bag.ConatinsItem("M10OilDrumWithoutPatch"));
        }

        [Fact]
        public void BoxToTheUnprotectedManFailsWithItsCollect()
        {
            Mission27 mission = Play<Mission27>(MissionName.Mission27);
            Give("M10Box");
            Bag.Btn_SelectItem("M10Box");
            mission.Btn_Man();
            Wait(2.5f);
            AssertResult("Fail 34 Mission27");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM19", "0"));
        }

        // The scissors cut the vines, then the patch off the oil drum: the iron sheet is in the bag.
        private static Mission27 CutTheIronSheet()
        {
            Mission27 mission = Play<Mission27>(MissionName.Mission27);
            // The helmet object is switched off, and the tests that need M10Helmet give it
            // themselves.
            mission.Helmet.SetActive(false);
            Give("M4Scissors");
            Bag.Btn_SelectItem("M4Scissors");
            mission.Btn_OilDrum();
            Bag.Btn_SelectItem("M4Scissors");
            mission.Btn_OilDrum();
            return mission;
        }

        private void BoxToTheCreepingManSucceeds(Mission27 mission)
        {
            Give("M10Box");
            Bag.Btn_SelectItem("M10Box");
            mission.Btn_ManCreep();
            Wait(4);
            AssertResult("Succ Mission27");
        }
    }
}
