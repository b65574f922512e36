/*
 * Plays Mission29 with M6Apple given and selected by Start. With the SetM17Sign operation set and
 * VisImage[2] no longer a raycast target, the apple to the man succeeds with a mission value of 5.
 * Without the sign it gives fail 8 and CollectM4. With the sign set but VisImage[2] still a
 * target, it gives fail 7.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission29Tests : GameTest
    {
        private Mission29 Start()
        {
            Mission29 mission = Play<Mission29>(MissionName.Mission29);
            Give("M6Apple");
            Bag.Btn_SelectItem("M6Apple");
            return mission;
        }

        [Fact]
        public void AppleAfterTheSignWithStonesClearedSucceeds()
        {
            Mission29 mission = Start();
            GameDataManager.SetOperation("SetM17Sign");
            // Turning off raycastTarget on VisImage[2] is the only difference from the test that
            // fails with 7.
            mission.VisImage[2].raycastTarget = false;
            mission.Btn_Man();
            Wait(3);
            AssertResult("Succ Mission29");
            Assert.Equal(5, GameDataManager.Mission);
        }

        [Fact]
        public void AppleWithoutTheSignFailsWithItsCollect()
        {
            Start().Btn_Man();
            Wait(7);
            AssertResult("Fail 8 Mission29");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM4", "0"));
        }

        [Fact]
        public void AppleWithStonesStillOnTheRoadTrips()
        {
            Mission29 mission = Start();
            GameDataManager.SetOperation("SetM17Sign");
            mission.Btn_Man();
            Wait(3);
            AssertResult("Fail 7 Mission29");
        }
    }
}
