/*
 * Plays the fifteenth mission: after the two change taps the lit bomb must reach the craft, and
 * the box goes to the man only once the craft has flown.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission15Tests : GameTest
    {
        [Fact]
        public void LitBombToTheCraftThenBoxToTheManSucceeds()
        {
            Mission15 mission = Play<Mission15>(MissionName.Mission15);
            mission.Btn_Change1();
            mission.Btn_Change2();
            Give("M2LgnitedBomb");
            Give("M1Box");
            Bag.Btn_SelectItem("M2LgnitedBomb");
            mission.Btn_SpaceCraft();
            // Six seconds for the craft, then the box; the check for no Fail line shows the bomb's
            // own timer did not also end the run.
            Wait(6);
            Bag.Btn_SelectItem("M1Box");
            mission.Btn_Man();
            Wait(3);
            AssertResult("Succ Mission15");
            Assert.DoesNotContain("Result: Fail", Output);
            // Success sets saved progress to 4.
            Assert.Equal(4, GameDataManager.Mission);
        }

        [Fact]
        public void BoxToTheManBeforeTheCraftFliesFailsWithItsCollect()
        {
            Mission15 mission = Play<Mission15>(MissionName.Mission15);
            Give("M1Box");
            Bag.Btn_SelectItem("M1Box");
            mission.Btn_Man();
            Wait(4);
            // A box sent before the craft flies fails with code 3, a lit bomb left alone for seven
            // seconds fails with code 5, and both save CollectM3.
            AssertResult("Fail 3 Mission15");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM3", "0"));
        }

        [Fact]
        public void TheLitBombLeftAloneExplodes()
        {
            Mission15 mission = Play<Mission15>(MissionName.Mission15);
            mission.Btn_Change1();
            mission.Btn_Change2();
            Wait(7);
            AssertResult("Fail 5 Mission15");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM3", "0"));
        }
    }
}
