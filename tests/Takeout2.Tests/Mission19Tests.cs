/*
 * Drives Mission19 by its buttons and timed waits. The success path opens the hot dog and feeds
 * three M3HotDog to Big Mom. It then opens the valve, adds gasoline, puts M3BarrelsOfOil in the
 * motor and gives the last hot dog to the man. A hot dog to the man with none of the oil steps
 * gives fail 14 and CollectM11.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission19Tests : GameTest
    {
        [Fact]
        public void ThreeHotDogsSendBigMomAwayThenOilAndAHotDogSucceed()
        {
            Mission19 mission = Play<Mission19>(MissionName.Mission19);
            // Big Mom's eating object is switched off before any feeding starts.
            mission.BigMomEat.gameObject.SetActive(false);
            mission.Btn_HotDog();
            // The test never gives M3HotDog itself; Btn_HotDog is pressed before the first
            // selection.
            for (int i = 0; i < 3; i++)
            {
                Bag.Btn_SelectItem("M3HotDog");
                mission.Btn_BigMom();
                Wait(1.2f);
            }
            Wait(1.5f);
            mission.Btn_OpenValve();
            mission.Btn_AddGasoline();
            Wait(1.6f);
            Bag.Btn_SelectItem("M3BarrelsOfOil");
            mission.Btn_Motor();
            Wait(1.1f);
            Bag.Btn_SelectItem("M3HotDog");
            mission.Btn_Man();
            Wait(4.2f);
            AssertResult("Succ Mission19");
            Assert.Equal(12, GameDataManager.Mission);
        }

        [Fact]
        public void HotDogWithoutOilFailsWithItsCollect()
        {
            Mission19 mission = Play<Mission19>(MissionName.Mission19);
            mission.Btn_HotDog();
            Bag.Btn_SelectItem("M3HotDog");
            mission.Btn_Man();
            Wait(6.2f);
            AssertResult("Fail 14 Mission19");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM11", "0"));
        }
    }
}
