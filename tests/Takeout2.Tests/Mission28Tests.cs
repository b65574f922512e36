/*
 * Plays Mission28 through CookOnFire, which puts M8UncookedRice in the pan, lights it and stirs in
 * direction 0 a set number of times. Three stirs, then filling M8BoxNoRice at the pan and giving
 * M8BoxRice to the man, succeed with a mission value of 13. Six stirs end in fail 21 and
 * CollectM12 with no further step.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission28Tests : GameTest
    {
        [Fact]
        public void RiceStirredThreeTimesOnTheFireBoxedToTheManSucceeds()
        {
            Mission28 mission = CookOnFire(3);
            Bag.Btn_SelectItem("M8BoxNoRice");
            mission.Btn_Pan();
            Bag.Btn_SelectItem("M8BoxRice");
            mission.Btn_Man();
            Wait(2.7f);
            AssertResult("Succ Mission28");
            Assert.Equal(13, GameDataManager.Mission);
        }

        [Fact]
        public void RiceStirredSixTimesBurnsAndFailsWithItsCollect()
        {
            CookOnFire(6);
            Wait(2.6f);
            AssertResult("Fail 21 Mission28");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM12", "0"));
        }

        private Mission28 CookOnFire(int stirs)
        {
            Mission28 mission = Play<Mission28>(MissionName.Mission28);
            Give("M8UncookedRice");
            Give("M8BoxNoRice");
            Bag.Btn_SelectItem("M8UncookedRice");
            mission.Btn_Pan();
            mission.FirePan();
            for (int i = 0; i < stirs; i++)
            {
                mission.Btn_Direction(0);
                // Each stir waits 0.6 before the next, so six stirs add up to 3.6 of waiting and
                // three stirs to 1.8.
                Wait(0.6f);
            }
            return mission;
        }
    }
}
