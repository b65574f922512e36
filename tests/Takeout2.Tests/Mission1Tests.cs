/*
 * Checks Mission1's single hand-over. Selecting M1Box before tapping the man ends in success,
 * saves mission 1 and sets the Mission1Finsh setting. Tapping the man with nothing selected writes
 * no result line to the output and leaves the box in the bag.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission1Tests : GameTest
    {
        [Fact]
        public void BoxToTheManSucceedsAndSavesTheFinish()
        {
            Mission1 mission = Play<Mission1>(MissionName.Mission1);
            Give("M1Box");
            Bag.Btn_SelectItem("M1Box");
            mission.Btn_Man();
            Wait(12);
            AssertResult("Succ Mission1");
            Assert.Equal(1, GameDataManager.Mission);
            Assert.True(GameDataManager.GetSetttingData("Mission1Finsh", false));
        }

        [Fact]
        public void TheManWithoutTheBoxDoesNothing()
        {
            Mission1 mission = Play<Mission1>(MissionName.Mission1);
            Give("M1Box");
            mission.Btn_Man();
            Wait(12);
            Assert.DoesNotContain("Result:", Output);
            Assert.True(Bag.ConatinsItem("M1Box"));
        }
    }
}
