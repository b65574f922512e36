/*
 * Plays the thirteenth mission to success through the pan's chain of items, and to failure by
 * picking the peas too soon.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission13Tests : GameTest
    {
        [Fact]
        public void PeaSoupCoveredWithLeavesToTheManSucceeds()
        {
            Mission13 mission = Play<Mission13>(MissionName.Mission13);
            Give("M5Wood");
            Give("M4Leaves");
            // Only wood and leaves are given; the torches, peas, box and covered box come from the
            // earlier taps, so the order of steps matters.
            Bag.Btn_SelectItem("M5Wood");
            mission.Btn_Pan();
            Bag.Btn_SelectItem("M5Torches");
            mission.Btn_ManEaterFlower();
            mission.Btn_Peas();
            Bag.Btn_SelectItem("M5Peas");
            mission.Btn_Pan();
            Bag.Btn_SelectItem("M5Box");
            mission.Btn_Pan();
            // The covered box is selected only after a second has passed.
            Wait(1);
            Bag.Btn_SelectItem("M5BoxWithCover");
            mission.Btn_Man();
            Wait(4.5f);
            AssertResult("Succ Mission13");
        }

        [Fact]
        public void PeasPickedBeforeTheFlowerBurnsFailWithItsCollect()
        {
            Mission13 mission = Play<Mission13>(MissionName.Mission13);
            mission.Btn_Peas();
            Wait(3);
            // Failure code 30 saves CollectM17.
            AssertResult("Fail 30 Mission13");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM17", "0"));
        }
    }
}
