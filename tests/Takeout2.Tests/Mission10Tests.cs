/*
 * Plays the tenth mission to success with the pan and then the box, and to failure with the box
 * alone.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission10Tests : GameTest
    {
        [Fact]
        public void PanOnTheManThenTheBoxSucceeds()
        {
            Mission10 mission = Play<Mission10>(MissionName.Mission10);
            // ManPan starts hidden so the tap with the pan is seen to show it.
            mission.ManPan.SetActive(false);
            Give("M10Pan");
            Give("M10Box");
            Bag.Btn_SelectItem("M10Pan");
            mission.Btn_Man();
            Assert.True(mission.ManPan.gameObject.activeSelf);
            Bag.Btn_SelectItem("M10Box");
            mission.Btn_ManPan();
            Wait(4);
            AssertResult("Succ Mission10");
        }

        [Fact]
        public void BoxToTheUnprotectedManFailsWithItsCollect()
        {
            Mission10 mission = Play<Mission10>(MissionName.Mission10);
            Give("M10Box");
            Bag.Btn_SelectItem("M10Box");
            mission.Btn_Man();
            Wait(2.5f);
            // Failure code 34 also saves the CollectM22 collect.
            AssertResult("Fail 34 Mission10");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM22", "0"));
        }
    }
}
