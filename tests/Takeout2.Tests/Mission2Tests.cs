/*
 * Plays Mission2 by its buttons. M2CookedMeat to the man succeeds with a mission value of 10, and
 * M2Stone at the space craft gives fail 4 and CollectM9. M2Shield at the space craft makes BlueGem
 * tappable again. Calling AddSetting directly then saves GetBlueGem, and no result line is
 * reported.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission2Tests : GameTest
    {
        [Fact]
        public void CookedMeatToTheManSucceedsAndUnlocksPlaceEleven()
        {
            Mission2 mission = Play<Mission2>(MissionName.Mission2);
            Give("M2CookedMeat");
            Bag.Btn_SelectItem("M2CookedMeat");
            mission.Btn_Man();
            Wait(4);
            AssertResult("Succ Mission2");
            Assert.Equal(10, GameDataManager.Mission);
        }

        [Fact]
        public void StoneAtTheSpaceCraftFailsWithItsCollect()
        {
            Mission2 mission = Play<Mission2>(MissionName.Mission2);
            Give("M2Stone");
            Bag.Btn_SelectItem("M2Stone");
            mission.Btn_SpaceCraft();
            Wait(3.5f);
            AssertResult("Fail 4 Mission2");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM9", "0"));
        }

        [Fact]
        public void ShieldAtTheSpaceCraftDropsTheBlueGemThatIsKept()
        {
            Mission2 mission = Play<Mission2>(MissionName.Mission2);
            // BlueGem starts untappable, so the later assert shows that the shield step turned
            // raycastTarget back on.
            mission.BlueGem.raycastTarget = false;
            Give("M2Shield");
            Bag.Btn_SelectItem("M2Shield");
            mission.Btn_SpaceCraft();
            Wait(3);
            Assert.True(mission.BlueGem.raycastTarget);
            mission.AddSetting();
            Assert.True(GameDataManager.GetSetttingData("GetBlueGem", false));
            Assert.DoesNotContain("Result:", Output);
        }
    }
}
