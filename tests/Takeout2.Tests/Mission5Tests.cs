/*
 * Plays Mission5. Two Btn_Double taps make M4DoubleWoodenFrame, and using it on the hair records
 * the SetM4DoubleWoodenFrame operation. Jumping and then taking M4Takeout to the window succeeds
 * with a mission value of 11. M4Takeout to the man fails with 18 and CollectM10 after a wait of
 * 9.5.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission5Tests : GameTest
    {
        [Fact]
        public void DoubleFrameOnTheHairThenJumpAndTakeoutToTheWindowSucceeds()
        {
            Mission5 mission = Play<Mission5>(MissionName.Mission5);
            mission.Btn_Double();
            mission.Btn_Double();
            Wait(1);
            Bag.Btn_SelectItem("M4DoubleWoodenFrame");
            mission.Btn_Hair();
            Assert.True(GameDataManager.GetOperation("SetM4DoubleWoodenFrame"));
            mission.Btn_Jump();
            Wait(1);
            Bag.Btn_SelectItem("M4Takeout");
            mission.Btn_Window();
            Wait(1.5f);
            AssertResult("Succ Mission5");
            Assert.Equal(11, GameDataManager.Mission);
        }

        [Fact]
        public void TakeoutToTheManFailsWithItsCollect()
        {
            Mission5 mission = Play<Mission5>(MissionName.Mission5);
            Bag.Btn_SelectItem("M4Takeout");
            mission.Btn_Man();
            Wait(9.5f);
            AssertResult("Fail 18 Mission5");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM10", "0"));
        }
    }
}
