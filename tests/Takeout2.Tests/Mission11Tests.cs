/*
 * Plays the eleventh mission to success by forging armor and a reactor on the anvil, and to
 * failure by hammering without the helmet.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission11Tests : GameTest
    {
        [Fact]
        public void ForgedReactorAndArmorToTheCaveSucceed()
        {
            Mission11 mission = Play<Mission11>(MissionName.Mission11);
            mission.WoodenBox.SetActive(false);
            mission.Reactor.SetActive(false);
            mission.OilDrum.SetActive(false);
            mission.Armor.SetActive(false);
            foreach (string item in new[] { "M11Helmet", "M11Hummer", "M10Box", "M10OilDrum" }) Give(item);
            // The helmet goes on the man first; the box forges into M11Armor and the oil drum into
            // M11Reactor, which are then used on the cave.
            Use("M11Helmet", mission.Btn_Man);
            Forge(mission, "M10Box");
            Forge(mission, "M10OilDrum");
            Use("M11Armor", mission.Btn_Cave);
            Use("M11Reactor", mission.Btn_Cave);
            Wait(5);
            AssertResult("Succ Mission11");
            // Success sets saved progress to 24.
            Assert.Equal(24, GameDataManager.Mission);
        }

        [Fact]
        public void HammerOnTheAnvilWithoutHelmetFailsWithItsCollect()
        {
            Mission11 mission = Play<Mission11>(MissionName.Mission11);
            Give("M11Hummer");
            Use("M11Hummer", mission.Btn_IronLight);
            Wait(3);
            // Hammering before the helmet is on fails with code 40 and saves CollectM23.
            AssertResult("Fail 40 Mission11");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM23", "0"));
        }

        // Puts the item on the anvil, hammers it and takes what was forged.
        private static void Forge(Mission11 mission, string item)
        {
            // Item and hammer both go onto the anvil by tap; after a second of forging, a third
            // tap takes the product into the bag.
            Use(item, mission.Btn_IronLight);
            Use("M11Hummer", mission.Btn_IronLight);
            Wait(1);
            mission.Btn_IronLight();
        }

        /// <summary>
        /// Selects the item in the bag, then runs the tap it is used on.
        /// </summary>
        private static void Use(string item, System.Action tap)
        {
            Bag.Btn_SelectItem(item);
            tap();
        }
    }
}
