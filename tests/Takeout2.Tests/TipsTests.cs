/*
 * Exercises the tips window for Mission25, whose tip texts use TipM03 ids, and for Mission4, which
 * shows NoBuyPanel. Panel reports whether a named child panel of the window is active, and TipText
 * looks up the language text of a tip id. The tests cover the first ad unlock, stepping through
 * unlocked tips, saved unlocks across Boot, buying all tips through Store.SetPaid, and the time
 * scale pause while the window is open.
 */
using UnityEngine.Purchasing;
using Xunit;

namespace Takeout2.Tests
{
    public class TipsTests : GameTest
    {
        private static Window_AlreadyBuyTip Tips => Window<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);

        private static bool Panel(string name) => Tips.transform.Find(name).gameObject.activeSelf;

        private static string TipText(string id) => LanguageManager.Instance.GetText("TipM" + id);

        [Fact]
        public void AnAdOnTheFirstBuyPanelShowsTheFirstTipsOfTheMission()
        {
            Play<Mission25>(MissionName.Mission25);
            Bag.Btn_Tips();
            Assert.True(Panel("FirstBuyPanel"));
            Assert.False(Panel("TipsPanel"));
            // Accepting on the first buy panel should open TipsPanel at tip 03_01 and unlock only
            // one more tip: M03_02 but not M03_03.
            Tips.OnClickYesButton();
            Assert.True(Panel("TipsPanel"));
            Assert.Equal(TipText("03_01"), Tips.m_titleText.text);
            Assert.True(TipManager.Instance.IsUnLock("M03_02"));
            Assert.False(TipManager.Instance.IsUnLock("M03_03"));
        }

        [Fact]
        public void TipsUnlockInOrderSkipDoneStepsAndStaySaved()
        {
            Mission25 mission = Play<Mission25>(MissionName.Mission25);
            // Finishing the safety clasp first makes the shown tips start at 03_02 and leaves
            // M03_01 locked.
            mission.Btn_SafetyClasp();
            Bag.Btn_Tips();
            Tips.OnClickYesButton();
            Assert.False(TipManager.Instance.IsUnLock("M03_01"));
            Assert.Equal(TipText("03_02"), Tips.m_titleText.text);
            Tips.OnBtnNextTouch();
            Assert.Equal(TipText("03_03"), Tips.m_titleText.text);
            // 03_03 is the last tip, so the next button is hidden there.
            Assert.False(Tips.m_BtnNextImage.gameObject.activeSelf);
            Tips.OnBtnPreTouch();
            Assert.Equal(TipText("03_02"), Tips.m_titleText.text);
            Tips.Btn_CloseWindow();

            // After Boot, the tips panel opens directly at 03_02, so the unlocks were saved. Two
            // more next presses unlock M03_01 and show it.
            Boot();
            Play<Mission25>(MissionName.Mission25);
            Bag.Btn_Tips();
            Assert.True(Panel("TipsPanel"));
            Assert.Equal(TipText("03_02"), Tips.m_titleText.text);
            Tips.OnBtnNextTouch();
            Tips.OnBtnNextTouch();
            Assert.True(TipManager.Instance.IsUnLock("M03_01"));
            Assert.Equal(TipText("03_01"), Tips.m_titleText.text);
        }

        [Fact]
        public void BuyingAllTipsUnlocksEveryTipOfTheMission()
        {
            Play<Mission25>(MissionName.Mission25);
            Bag.Btn_Tips();
            Tips.Btn_Shop();
            Window_CW cw = Window<Window_CW>(WindowName.Window_CW);
            cw.Btn_Yes();
            // Unpaid, confirming the buy-all prompt reports failure.
            Assert.Equal(LanguageManager.Instance.GetText("UI_BuyAllTipsFailed"), cw.m_Message.text);
            // Paid mode is restored in finally so that a failing step does not leave purchases
            // succeeding for later tests.
            Store.SetPaid(true);
            try
            {
                Tips.Btn_Shop();
                cw.Btn_Yes();
            }
            finally
            {
                Store.SetPaid(false);
            }
            Assert.Equal(LanguageManager.Instance.GetText("UI_BuyAllTipsSucc"), cw.m_Message.text);
            Tips.Btn_CloseWindow();
            Bag.Btn_Tips();
            Assert.True(Panel("TipsPanel"));
            Assert.True(TipManager.Instance.IsUnLock("M03_03"));
            // With everything bought, the shop button should show the success message again
            // without the prompt being confirmed.
            Tips.Btn_Shop();
            Assert.Equal(LanguageManager.Instance.GetText("UI_BuyAllTipsSucc"), cw.m_Message.text);
        }

        [Fact]
        public void APlaceWithoutTipsShowsTheNoTipPanel()
        {
            Play<Mission4>(MissionName.Mission4);
            Bag.Btn_Tips();
            Assert.True(Panel("NoBuyPanel"));
            Assert.False(Panel("FirstBuyPanel"));
            // The window is expected to pause the game with timeScale 0, and the no button
            // restores it to 1.
            Assert.Equal(0f, UnityEngine.Time.timeScale);
            Tips.OnClickNoButton();
            Assert.Equal(1f, UnityEngine.Time.timeScale);
        }
    }
}
