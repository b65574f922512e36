/*
 * Plays Mission24 with the hammer-holding man and Thor switched off first. Selecting M9Hummer for
 * the man and then tapping the dark clouds brings Thor back, and giving him M9Box succeeds. Giving
 * the box to the man instead gives fail 2 and CollectM21.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission24Tests : GameTest
    {
        [Fact]
        public void HammerDrawsTheThunderThenTheBoxSucceeds()
        {
            Mission24 mission = Play<Mission24>(MissionName.Mission24);
            mission.ManWithHummer.SetActive(false);
            mission.Thor.SetActive(false);
            Give("M9Hummer");
            Give("M9Box");
            Bag.Btn_SelectItem("M9Hummer");
            mission.Btn_Man();
            mission.Btn_DarkClouds();
            Wait(1.5f);
            // Thor was switched off at the start, so finding him active shows that the clouds step
            // brought him back.
            Assert.True(mission.Thor.gameObject.activeSelf);
            Bag.Btn_SelectItem("M9Box");
            mission.Btn_Thor();
            Wait(2.5f);
            AssertResult("Succ Mission24");
        }

        [Fact]
        public void BoxToTheManFailsWithItsCollect()
        {
            Mission24 mission = Play<Mission24>(MissionName.Mission24);
            Give("M9Box");
            Bag.Btn_SelectItem("M9Box");
            mission.Btn_Man();
            Wait(7.5f);
            AssertResult("Fail 2 Mission24");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM21", "0"));
        }
    }
}
