/*
 * Plays Mission30 through its buttons. Three picks and a wait give M2Longchopsticks; used on kebab
 * 0 they make M2LongMeatstring, which the customer takes for success with a mission value of 7.
 * Cooked meat from kebab 0 given to the customer fails with 11 and CollectM6. At the space craft
 * the first hand-over of meat reports nothing and the second fails with 6.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission30Tests : GameTest
    {
        [Fact]
        public void LongChopsticksSkewerTheKebabForTheCustomer()
        {
            Mission30 mission = Play<Mission30>(MissionName.Mission30);
            mission.Btn_Pick();
            mission.Btn_Pick();
            mission.Btn_Pick();
            Wait(1);
            Bag.Btn_SelectItem("M2Longchopsticks");
            mission.Btn_Kebab(0);
            Bag.Btn_SelectItem("M2LongMeatstring");
            mission.Btn_Customer();
            Wait(3);
            AssertResult("Succ Mission30");
            Assert.Equal(7, GameDataManager.Mission);
        }

        [Fact]
        public void MeatToTheCustomerFailsWithItsCollect()
        {
            Mission30 mission = Play<Mission30>(MissionName.Mission30);
            mission.Btn_Kebab(0);
            Bag.Btn_SelectItem("M2CookedMeat");
            mission.Btn_Customer();
            Wait(4);
            AssertResult("Fail 11 Mission30");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM6", "0"));
        }

        [Fact]
        public void TheCraftTakesMeatTwiceAndItRunsOut()
        {
            Mission30 mission = Play<Mission30>(MissionName.Mission30);
            mission.Btn_Kebab(0);
            Bag.Btn_SelectItem("M2CookedMeat");
            mission.Btn_SpaceCraft();
            Wait(3);
            // There is no result line after the first hand-over, so one serving of meat at the
            // craft does not end the mission.
            Assert.DoesNotContain("Result:", Output);
            Bag.Btn_SelectItem("M2CookedMeat");
            mission.Btn_SpaceCraft();
            Wait(4);
            AssertResult("Fail 6 Mission30");
        }
    }
}
