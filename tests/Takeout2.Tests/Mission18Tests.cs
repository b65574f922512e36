/*
 * Plays Mission18 through its button handlers. In the success test an M14Insect is given and used
 * on the bird nest in two rounds, then M1Box goes to the man, which ends in success with a saved
 * mission value of 25. Handing the box to the man with no rounds played gives fail 23 and sets
 * CollectM24 to "1".
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission18Tests : GameTest
    {
        [Fact]
        public void TwoCrowBridgesThenTheBoxToTheManSucceed()
        {
            Mission18 mission = Play<Mission18>(MissionName.Mission18);
            Wait(2);
            for (int i = 0; i < 2; i++)
            {
                Give("M14Insect");
                Bag.Btn_SelectItem("M14Insect");
                mission.Btn_BirdNest();
                Wait(6);
            }
            Bag.Btn_SelectItem("M1Box");
            mission.Btn_Man();
            Wait(6);
            AssertResult("Succ Mission18");
            Assert.Equal(25, GameDataManager.Mission);
        }

        [Fact]
        public void BoxToTheManWithoutBridgeFailsWithItsCollect()
        {
            Mission18 mission = Play<Mission18>(MissionName.Mission18);
            Wait(2);
            Bag.Btn_SelectItem("M1Box");
            mission.Btn_Man();
            Wait(4);
            AssertResult("Fail 23 Mission18");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM24", "0"));
        }
    }
}
