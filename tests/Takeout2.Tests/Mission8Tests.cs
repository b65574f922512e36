/*
 * Plays Mission8 by reading the dance the foreigner shows and stirring the rice in the same six
 * steps. The stick goes to the pan twice and Btn_WJZ starts the dance. The test then samples the
 * WJZ sprite six times, maps each sprite name to a direction index and replays the steps with
 * Btn_Direction, before boxing the rice for the man. Opening the pan with nothing selected gives
 * fail 28 and CollectM16.
 */
using System;
using Xunit;

namespace Takeout2.Tests
{
    public class Mission8Tests : GameTest
    {
        [Fact]
        public void RiceStirredAsTheForeignerDancedSucceeds()
        {
            Mission8 mission = Play<Mission8>(MissionName.Mission8);
            // one sprite per dance step, as the foreigner's dance shows the order to stir in
            mission.WJZUp = mission.WJZUp[..1];
            mission.WJZDown = mission.WJZDown[..1];
            mission.WJZLeft = mission.WJZLeft[..1];
            mission.WJZRight = mission.WJZRight[..1];
            Give("M8WoodenStick");
            Give("M8BoxNoRice");
            Bag.Btn_SelectItem("M8WoodenStick");
            mission.Btn_Pan();
            mission.Btn_Pan();
            mission.Btn_WJZ();
            int[] dance = new int[6];
            for (int i = 0; i < 6; i++)
            {
                Wait(i == 0 ? 0.1f : 0.2f);
                // FindIndex returns the position of the first prefix the sprite name starts with.
                // A sprite named WJZLeft plus any suffix gives 2, so Btn_Direction(2) is played
                // for that step.
                dance[i] = Array.FindIndex(new[] { "WJZUp", "WJZDown", "WJZLeft", "WJZRight" }, mission.WJZ.sprite.name.StartsWith);
            }
            foreach (int step in dance)
            {
                mission.Btn_Direction(step);
                Wait(0.6f);
            }
            Bag.Btn_SelectItem("M8BoxNoRice");
            mission.Pop_Pan();
            Bag.Btn_SelectItem("M8BoxRice");
            mission.Btn_Man();
            Wait(5.5f);
            AssertResult("Succ Mission8");
        }

        [Fact]
        public void OpeningThePanWithoutASpoonBurnsTheManWithItsCollect()
        {
            Mission8 mission = Play<Mission8>(MissionName.Mission8);
            mission.Btn_Pan();
            Wait(3.5f);
            AssertResult("Fail 28 Mission8");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM16", "0"));
        }
    }
}
