using Xunit;

namespace Takeout2.Tests
{
    public class Mission27Tests : GameTest
    {
        [Fact]
        public void IronSheetAndHelmetThenTheBoxSucceeds()
        {
            Mission27 mission = Play<Mission27>(MissionName.Mission27);
            mission.Helmet.SetActive(false);
            Give("M4Scissors");
            Bag.Btn_SelectItem("M4Scissors");
            mission.Btn_OilDrum();
            Bag.Btn_SelectItem("M4Scissors");
            mission.Btn_OilDrum();
            Bag.Btn_SelectItem("M10IronSheet");
            mission.Btn_Man();
            Give("M10Helmet");
            Bag.Btn_SelectItem("M10Helmet");
            mission.Btn_Man();
            Give("M10Box");
            Bag.Btn_SelectItem("M10Box");
            mission.Btn_ManCreep();
            Wait(4);
            AssertResult("Succ Mission27");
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
    }
}
