/*
 * Plays Mission22 after saving all five gem settings. Putting person 0 records the InfiniteGloves
 * operation. Giving M17InfiniteGloves to the blue man then ends in PassAll with the PassAllLevel
 * setting saved. Giving the gloves to the iron man instead also reports PassAll and sets
 * CollectM29.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission22Tests : GameTest
    {
        [Fact]
        public void GlovesMadeThenGivenToTheBlueManPassAll()
        {
            Mission22 mission = PlayWithAllGems();
            mission.Btn_PutPeople(0);
            Wait(1);
            Assert.True(GameDataManager.GetOperation("InfiniteGloves"));
            Give("M17InfiniteGloves");
            Bag.Btn_SelectItem("M17InfiniteGloves");
            mission.Btn_BlueMan();
            Wait(5.5f);
            AssertResult("PassAll");
            Assert.True(GameDataManager.GetSetttingData("PassAllLevel", false));
        }

        [Fact]
        public void GlovesToTheIronManEndWithItsCollect()
        {
            Mission22 mission = PlayWithAllGems();
            Give("M17InfiniteGloves");
            Bag.Btn_SelectItem("M17InfiniteGloves");
            mission.Btn_IronMan();
            Wait(10.5f);
            AssertResult("PassAll");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM29", "0"));
        }

        private static Mission22 PlayWithAllGems()
        {
            // Each gem setting is saved as "1" before Play, for example GetYellowGem for "Yellow".
            foreach (string gem in new[] { "Yellow", "Red", "Blue", "Pink", "White" })
                GameDataManager.SaveSetting("Get" + gem + "Gem", "1");
            return Play<Mission22>(MissionName.Mission22);
        }
    }
}
