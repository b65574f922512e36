/*
 * Plays the fourteenth mission to success by building the bridge, and to failure by sending the
 * box across without one.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission14Tests : GameTest
    {
        [Fact]
        public void BootsFishTheAxeItsWoodBridgesBothPanelsAndTheBoxSucceeds()
        {
            Mission14 mission = Play<Mission14>(MissionName.Mission14);
            // Only the booted bomb is given; the axe and wood come from the taps, M1Box is already
            // in the bag at start, and wood is selected again for the second panel.
            Give("M14BoomWithBoots");
            Bag.Btn_SelectItem("M14BoomWithBoots");
            mission.Btn_Axe();
            Wait(1.2f);
            Bag.Btn_SelectItem("M14Axe");
            mission.Btn_Tree();
            Wait(1.7f);
            Bag.Btn_SelectItem("M14Wood");
            mission.Btn_BridgePanel1();
            Bag.Btn_SelectItem("M14Wood");
            mission.Btn_BridgePanel2();
            Bag.Btn_SelectItem("M1Box");
            mission.Btn_Man();
            Wait(5.2f);
            AssertResult("Succ Mission14");
            // Success sets saved progress to 14.
            Assert.Equal(14, GameDataManager.Mission);
        }

        [Fact]
        public void BoxToTheManWithoutABridgeFailsWithItsCollect()
        {
            Mission14 mission = Play<Mission14>(MissionName.Mission14);
            Bag.Btn_SelectItem("M1Box");
            mission.Btn_Man();
            Wait(3.2f);
            // Failure code 23 saves CollectM13.
            AssertResult("Fail 23 Mission14");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM13", "0"));
        }
    }
}
