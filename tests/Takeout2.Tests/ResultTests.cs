/*
 * Checks the result window at the end of a mission. Mission4 is won through its hair button and
 * lost through its man button. Mission22 ends in the pass-all result once all five gem settings
 * are saved. The tests check the window text and the saved progress in GameDataManager.Mission.
 * They also check that Back returns to the menu with no mission running, and that Again builds a
 * new instance of the same mission.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class ResultTests : GameTest
    {
        private static Window_Result Result => Window<Window_Result>(WindowName.Window_Result);

        /// <summary>
        /// Selecting M4Takeout before pressing the hair button wins the mission; four seconds let
        /// it reach the result window.
        /// </summary>
        private static void SucceedMission4()
        {
            Mission4 mission = Play<Mission4>(MissionName.Mission4);
            Bag.Btn_SelectItem("M4Takeout");
            mission.Btn_Hair();
            Wait(4);
        }

        [Fact]
        public void SuccessUnlocksTheNextPlaceAndBackReturnsToTheMenu()
        {
            SucceedMission4();
            Assert.True(Result.gameObject.activeSelf);
            Assert.Equal(LanguageManager.Instance.GetText("UI_ResultSucc"), Result.m_ResultText.text);
            // Winning Mission4 is expected to raise the saved progress to 2.
            Assert.Equal(2, GameDataManager.Mission);
            Result.Btn_Back();
            Assert.True(Menu.gameObject.activeSelf);
            Assert.False(Bag.gameObject.activeSelf);
            Assert.False(Result.gameObject.activeSelf);
            Assert.Null(MissionManager.Instance.m_MissionNow);
        }

        [Fact]
        public void FailureShowsItsNumberAndAgainRestartsTheMission()
        {
            Mission4 mission = Play<Mission4>(MissionName.Mission4);
            Bag.Btn_SelectItem("M4Takeout");
            mission.Btn_Man();
            Wait(9);
            // The failure text is the UI_ResultFail format filled with failure number 0, and
            // progress stays at 0.
            Assert.Equal(string.Format(LanguageManager.Instance.GetText("UI_ResultFail"), 0), Result.m_ResultText.text);
            Assert.Equal(0, GameDataManager.Mission);
            Result.Btn_Again();
            Wait(1);
            Assert.False(Result.gameObject.activeSelf);
            // Again must build a new mission object, not reuse the failed one.
            Assert.NotSame(mission, MissionManager.Instance.m_MissionNow);
            Assert.Equal(MissionName.Mission4, MissionManager.Instance.m_MissionNow.m_MissionName);
            Assert.True(Bag.gameObject.activeSelf);
        }

        [Fact]
        public void AnEarlierPlaceKeepsProgressAndPassAllIsSaved()
        {
            // Progress is preset to 5 and must still be 5 after winning Mission4, so an earlier
            // mission never lowers it.
            GameDataManager.Mission = 5;
            SucceedMission4();
            Assert.Equal(5, GameDataManager.Mission);

            foreach (string gem in new[] { "Yellow", "Red", "Blue", "Pink", "White" })
            {
                GameDataManager.SaveSetting("Get" + gem + "Gem", "1");
            }
            // Mission22's Succ is invoked by name; with every gem setting saved it should end in
            // PassAll and save PassAllLevel.
            Play<Mission22>(MissionName.Mission22).SendMessage("Succ");
            Wait(6);
            AssertResult("PassAll");
            Assert.Equal(LanguageManager.Instance.GetText("UI_ResultPassAll"), Result.m_ResultText.text);
            Assert.True(GameDataManager.GetSetttingData("PassAllLevel", false));
        }
    }
}
