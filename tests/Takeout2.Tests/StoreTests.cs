/*
 * Drives Window_Store, opened either from the tips window's go-store button or from the bag's skip
 * button. The tests cover the one-gold ad reward, the 20-ad ceiling and the one-hour cooldown. The
 * cooldown start is stored as a seconds count under the PlayerPrefs key AdCellTime, and tests move
 * it by writing earlier values there, then Wait so the open store can react. They also cover the
 * like and evaluate buttons and the close callback left by the skip path.
 */
using System;
using UnityEngine;
using Xunit;

namespace Takeout2.Tests
{
    public class StoreTests : GameTest
    {
        private static Window_Store Store => Window<Window_Store>(WindowName.Window_Store);

        /// <summary>
        /// Goes through the bag's tips button and then the tips window's go-store button; the store
        /// is returned through the Store property.
        /// </summary>
        private static Window_Store OpenStoreFromTips()
        {
            Bag.Btn_Tips();
            Window<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip).Btn_GoStore();
            return Store;
        }

        [Fact]
        public void WatchingAnAdInTheStoreOpenedFromTipsAddsOneGold()
        {
            Play<Mission25>(MissionName.Mission25);
            Window_Store store = OpenStoreFromTips();
            Assert.True(store.gameObject.activeSelf);
            Assert.False(Window<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip).gameObject.activeSelf);
            // Gold starts at 0, and one ad must update GameDataManager and both the store and bag
            // labels.
            Assert.Equal("0", store.m_Gold.text);
            store.Btn_WatchAd();
            Assert.Equal(1, GameDataManager.Gold);
            Assert.Equal(1, GameDataManager.AdCount);
            Assert.Equal("1", store.m_Gold.text);
            Assert.Equal("1", Bag.m_GoldText.text);
        }

        [Fact]
        public void TwentyAdsReachTheCeilingAndTheHourWaitCountsDown()
        {
            Play<Mission25>(MissionName.Mission25);
            Window_Store store = OpenStoreFromTips();
            // The wait popup is hidden first so the check below shows the ceiling opened it.
            store.WaitPop.SetActive(false);
            // Twenty-one presses: the twentieth reaches the ceiling, so gold must stay at 20 and
            // the extra press adds nothing.
            for (int i = 0; i < 21; i++)
            {
                store.Btn_WatchAd();
            }
            Assert.Equal(20, GameDataManager.Gold);
            Assert.True(store.WaitPop.activeSelf);
            Assert.Equal(LanguageManager.Instance.GetText("107"), store.m_AdCeiling.text);
            // Seconds since 1970 counted from DateTime.Now, the same basis the stored AdCellTime
            // is compared against. The range allows for up to 5 s elapsed.
            long now = (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
            Assert.InRange(long.Parse(PlayerPrefs.GetString("AdCellTime")), now - 5, now);

            // Backdating the start by 1800 s leaves about half an hour. The pattern takes 30:00 or
            // any 29:ss because a second may tick before the check.
            PlayerPrefs.SetString("AdCellTime", (now - 1800).ToString());
            Wait(0.1f);
            Assert.Matches("^00:(29:[0-5][0-9]|30:00)$", store.m_WaitText.text);

            store.Btn_CloseWindow();
            // 3601 s back puts the hour just past. The next ad should be paid again, raising gold
            // to 21 and restarting the count at 1. The Output check makes sure the expired timer
            // logged no exception.
            PlayerPrefs.SetString("AdCellTime", (now - 3601).ToString());
            OpenStoreFromTips().Btn_WatchAd();
            Assert.Equal(21, GameDataManager.Gold);
            Assert.Equal(1, GameDataManager.AdCount);
            Assert.DoesNotContain("Exception", Output);
        }

        [Fact]
        public void TheHourRunningOutWithTheStoreOpenStartsAFreshWaitAtTheNextCeiling()
        {
            Play<Mission25>(MissionName.Mission25);
            Window_Store store = OpenStoreFromTips();
            // From 19, one ad reaches the ceiling. The hour is then expired while the store stays
            // open, and the timer should reset the count to 0.
            GameDataManager.AdCount = 19;
            store.Btn_WatchAd();
            long now = (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
            PlayerPrefs.SetString("AdCellTime", (now - 3601).ToString());
            Wait(0.1f);
            Assert.Equal(0, GameDataManager.AdCount);

            GameDataManager.AdCount = 19;
            store.Btn_WatchAd();
            Assert.Equal(20, GameDataManager.AdCount);
            Wait(0.1f);
            // A second ceiling must start a full new hour, shown as 59:ss or 01:00:00, not the old
            // expired one.
            Assert.Matches("^(00:59:[0-5][0-9]|01:00:00)$", store.m_WaitText.text);
        }

        [Fact]
        public void LikeAndEvaluateOpenTheStorePage()
        {
            // Progress 4 is set before playing; with it, the store is expected to show the like
            // button.
            GameDataManager.Mission = 4;
            Play<Mission25>(MissionName.Mission25);
            Window_Store store = OpenStoreFromTips();
            Assert.True(store.m_TapLikeGo.activeSelf);
            // Like should flag IsAppriseLoading and log an OpenURL line for AppConst.LikeUrl.
            store.Btn_Like();
            Assert.True(GameDataManager.IsAppriseLoading);
            Assert.Contains("OpenURL " + AppConst.LikeUrl, Output);

            store.Btn_Evaluate();
            // Confirming the evaluate prompt sets IsApprise, after which a reopened store hides
            // the like button.
            Window<Window_CW>(WindowName.Window_CW).Btn_Yes();
            Assert.True(GameDataManager.IsApprise);
            store.Btn_CloseWindow();
            OpenStoreFromTips();
            Assert.False(store.m_TapLikeGo.activeSelf);
        }

        [Fact]
        public void ClosingTheStoreOpenedBySkipRefreshesTheBagGold()
        {
            Mission25 mission = Play<Mission25>(MissionName.Mission25);
            // Both components are added to Panel1 so the bag's skip button can open the store.
            mission.Panel1.gameObject.AddComponent<LockBase>();
            mission.Panel1.gameObject.AddComponent<ComponentSkip>();
            Bag.Btn_Skip();
            Assert.True(Store.gameObject.activeSelf);
            // Gold is changed while the store is open; closing must push it to the bag label and
            // clear the close callback.
            GameDataManager.Gold = 10;
            Store.Btn_CloseWindow();
            Assert.Equal("10", Bag.m_GoldText.text);
            Assert.Null(Store.m_CloseCallBack);
        }
    }
}
