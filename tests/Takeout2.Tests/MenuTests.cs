using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Takeout2.Tests
{
    public class MenuTests : GameTest
    {
        /// <summary>
        /// Setting keys of the five gems; the panel test relies on blue and yellow coming before
        /// white.
        /// </summary>
        private static readonly string[] Gems = { "GetBlueGem", "GetYellowGem", "GetWhiteGem", "GetRedGem", "GetPinkGem" };

        /// <summary>
        /// The music source is the first AudioSource on the sound manager.
        /// </summary>
        private static AudioSource Bgm => SoundManager.Instance.GetComponents<AudioSource>()[0];

        /// <summary>
        /// A window counts as shown when its object is active.
        /// </summary>
        private static bool Shown(WindowName name) => Window<WindowBase>(name).gameObject.activeSelf;

        // Back on the menu, as the result window's back button opens it.
        private static void Reopen() => WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);

        [Fact]
        public void StartOpensTheMenuInTheSavedLanguageWithMusicAndProgress()
        {
            // Both values are saved before Boot, so the new run reads them at start; language 2
            // gives the traditional-Chinese name and Title[1].
            GameDataManager.Language = 2;
            GameDataManager.Mission = 2;
            Boot();
            Assert.True(Shown(WindowName.Window_Start));
            Assert.True(Bgm.isPlaying);
            Assert.Equal(SoundName.Bgm_Normal, Bgm.clip.name);
            Assert.Equal("繁體中文", Menu.m_LanguageText.text);
            Assert.Equal("集齊五顆寶石才能開啟", Menu.m_NeedGem.text);
            Assert.True(Menu.Title[1].enabled && !Menu.Title[0].enabled);
            Assert.Same(Menu.m_SoundSprites[0], Menu.m_Sound.sprite);
            // Progress 2 leaves the mask off place index 1 and on index 2.
            Assert.False(Menu.m_MissionBigSignMask[1].enabled);
            Assert.True(Menu.m_MissionBigSignMask[2].enabled);
        }

        [Fact]
        public void ChoosingAPlaceShowsItsNumberCollectsAndTrophy()
        {
            // One saved collect for the second mission makes its counts read 1/1 on place index 1.
            GameDataManager.AddCollect("M2Collect1", MissionType.Mission2);
            Menu.Btn_StartSelect();
            Assert.True(Menu.m_MissionSelectGo.activeSelf);
            Menu.Btn_MissionSelect(1);
            Assert.Equal("2", Menu.m_NowSelectMission.text);
            Assert.Equal("1/1", Menu.m_NowSelectMissionNoCollect.text + "/" + Menu.m_NowSelectMissionCollect.text);
            Assert.True(Menu.m_MissionBigSign[1].gameObject.activeSelf && Menu.CollectTrophy[0].gameObject.activeSelf);
            // Closing the info panel takes time, so the half-second wait comes before checking
            // that it and every big sign are gone.
            Menu.Btn_MissionSelectClose(1);
            Wait(0.5f);
            Assert.False(Menu.m_MissionInfo.activeSelf || Menu.m_MissionBigSign.Any(s => s.gameObject.activeSelf));
            Menu.Btn_CloseSelect();
            Assert.False(Menu.m_MissionSelectGo.activeSelf);
            Menu.Btn_StartSelect();
            // Back closes the place list just as Btn_CloseSelect does.
            Menu.Btn_Back();
            Assert.False(Menu.m_MissionSelectGo.activeSelf);
        }

        [Fact]
        public void PlaceThirtyStartsWithAllFiveGems()
        {
            // With all five gems saved, the mission starts instead of the gem panel; the bag opens
            // and the menu closes.
            foreach (string gem in Gems) GameDataManager.SaveSetting(gem, "1");
            Mission22 mission = Play<Mission22>(MissionName.Mission22);
            Assert.Equal(MissionName.Mission22, mission.m_MissionName);
            Assert.False(Shown(WindowName.Window_Start));
            Assert.True(Shown(WindowName.Window_Bag));
            Assert.DoesNotContain("Exception", Output);
        }

        [Fact]
        public void SoundOffIsKeptAcrossRuns()
        {
            // Turning sound off stops the music at once and is saved, so the next run starts
            // silent with the off sprite; turning it on again restarts the music.
            Menu.Btn_SoundClick();
            Assert.False(Bgm.isPlaying);
            Boot();
            Assert.False(GameDataManager.IsOpenSound);
            Assert.Same(Menu.m_SoundSprites[1], Menu.m_Sound.sprite);
            Assert.False(Bgm.isPlaying);
            Menu.Btn_SoundClick();
            Assert.Same(Menu.m_SoundSprites[0], Menu.m_Sound.sprite);
            Assert.True(Bgm.isPlaying);
        }

        [Fact]
        public void LanguageChangeRenamesTextsAndIsKeptAcrossRuns()
        {
            // One tap moves from the default language to traditional Chinese, and the place list's
            // heading is renamed on the spot.
            Menu.Btn_LanguageClick();
            Menu.Btn_StartSelect();
            Assert.Equal("關卡", Menu.m_MissionText.text);
            Boot();
            Assert.Equal("繁體中文", Menu.m_LanguageText.text);
            Assert.True(Menu.Title[1].enabled);
        }

        [Fact]
        public void ShopRestoreLinksAndWindowsFromTheMenu()
        {
            Menu.Btn_Shop();
            Window<Window_CW>(WindowName.Window_CW).Btn_Yes();
            Assert.Contains("Window_CW: 购买失败", Output);
            Menu.Btn_ReturnBuy();
            Assert.Contains("Window_CW: 恢复购买失败", Output);
            Assert.False(GameDataManager.GetSetttingData("BuyAllTips", false));
            // Each link button logs an OpenURL line with its address.
            Menu.Btn_Like();
            Menu.Btn_Taptap();
            Menu.Btn_Weibo();
            Assert.Contains("OpenURL " + AppConst.LikeUrl, Output);
            Assert.Contains("OpenURL https://taptap.example/developer", Output);
            Assert.Contains("OpenURL https://social.example/developer/", Output);
            Menu.Btn_MoreGame();
            Menu.Btn_Setting();
            Menu.Btn_Collect();
            Assert.True(Shown(WindowName.Window_MoreGame) && Shown(WindowName.Window_Setting) && Shown(WindowName.Window_Collect));
        }

        [Fact]
        public void HiddenTestButtonsUnlockAddAndClear()
        {
            // The unlock button starts hidden; 100 taps are not enough and the 101st shows it with
            // the other two test buttons.
            Menu.BtnUnLock.SetActive(false);
            for (int i = 0; i < 100; i++) Menu.Btn_Test();
            Assert.False(Menu.BtnUnLock.activeSelf);
            Menu.Btn_Test();
            Assert.True(Menu.BtnUnLock.activeSelf && Menu.BtnAddAll.activeSelf && Menu.BtnCleanInfo.activeSelf);
            // Unlock sets progress to 29 and lifts the mask on the last place; Add sets
            // BuyAllTips; Lock sets progress to 0 and clears PassAllLevel and BuyAllTips.
            Menu.Btn_UnLockMission();
            Assert.Equal(29, GameDataManager.Mission);
            Assert.False(Menu.m_MissionBigSignMask[29].enabled);
            Menu.Btn_Add();
            Assert.True(GameDataManager.GetSetttingData("BuyAllTips", false));
            Menu.Btn_LockMission();
            Assert.Equal(0, GameDataManager.Mission);
            Assert.False(GameDataManager.GetSetttingData("PassAllLevel", false) || GameDataManager.GetSetttingData("BuyAllTips", false));
        }

        [Fact]
        public void GemPanelPicksTheFirstMissingGemAndAnAdRevealsItsHint()
        {
            // With blue and yellow saved, clicking the last place starts no mission; the panel
            // lights index 2, the first missing gem, and names it.
            GameDataManager.SaveSetting("GetBlueGem", "1");
            GameDataManager.SaveSetting("GetYellowGem", "1");
            Menu.Btn_StartSelect();
            Menu.Btn_MissionSelect(29);
            Menu.Btn_MissionClick();
            Assert.Null(MissionManager.Instance.m_MissionNow);
            Assert.True(Menu.m_GemsTipPanel.activeSelf && Menu.m_PanelGemsLight[2].gameObject.activeSelf);
            Assert.False(Menu.m_PanelGemsLight[3].gameObject.activeSelf);
            Assert.Equal("白宝石", Menu.m_GemsText[0].text);
            Assert.False(Menu.m_GemsText[1].gameObject.activeSelf);
            // LookTips reveals the lit gem's hint; the hint button then shows for gem 3 but stays
            // hidden on returning to gem 2, whose hint was just seen.
            Menu.LookTips();
            Assert.True(Menu.m_GemsText[1].gameObject.activeSelf);
            Assert.Equal("白宝石在第25关", Menu.m_GemsText[1].text);
            Menu.Btn_Gems(3);
            Assert.True(Menu.LookTipsBtn.gameObject.activeSelf);
            Menu.Btn_Gems(2);
            Assert.False(Menu.LookTipsBtn.gameObject.activeSelf);
        }

        [Fact]
        public void LanguageCyclesSimplifiedTraditionalJapanese()
        {
            // Each tap moves one language on; the enabled title goes 1, 2, 0, so the third tap is
            // back at simplified Chinese.
            int[] titles = { 1, 2, 0 };
            string[] names = { "繁體中文", "日本語", "简体中文" };
            for (int i = 0; i < 3; i++)
            {
                Menu.Btn_LanguageClick();
                Assert.Equal(names[i], Menu.m_LanguageText.text);
                Assert.Equal(titles[i], Array.FindIndex(Menu.Title, t => t.enabled));
            }
        }

        [Fact]
        public void ReopenedMenuShowsLocksMasksAndGemsByProgress()
        {
            // Locks, gems and panel colours are first put in a wrong state, so the asserts prove
            // that reopening sets them from progress 2 and the saved blue gem.
            foreach (Image image in Menu.m_MissionLock.Concat(Menu.m_Gems)) image.SetActive(false);
            foreach (Image gem in Menu.m_PanelGems) gem.color = Color.black;
            GameDataManager.Mission = 2;
            GameDataManager.SaveSetting("GetBlueGem", "1");
            Reopen();
            Assert.True(Menu.m_MissionLock[2].gameObject.activeSelf);
            Assert.False(Menu.m_MissionLock[3].gameObject.activeSelf);
            Assert.False(Menu.m_MissionBigSignMask[1].enabled);
            Assert.True(Menu.m_MissionBigSignMask[2].enabled);
            Assert.True(Menu.m_Gems[2].gameObject.activeSelf);
            Assert.False(Menu.m_Gems[0].gameObject.activeSelf);
            // Panel gem 0 turns white because blue was saved; gem 1 stays black.
            Assert.True(Menu.m_PanelGems[0].color == Color.white && Menu.m_PanelGems[1].color == Color.black);
        }

        [Fact]
        public void PlaceOneHidesCollectsAndPlaceThirtyShowsItsTrophy()
        {
            // Place one shows no collect info; place thirty shows trophy 1 with nothing collected
            // and trophy 2 alone once its collect is saved.
            Menu.Btn_MissionSelect(0);
            Assert.False(Menu.m_MissionCollectInfo.activeSelf);
            Menu.Btn_MissionSelect(29);
            Assert.True(Menu.m_MissionCollectInfo.activeSelf && Menu.CollectTrophy[1].gameObject.activeSelf);
            GameDataManager.AddCollect("M30Collect1", MissionType.Mission30);
            Menu.Btn_MissionSelect(29);
            Assert.True(Menu.CollectTrophy[2].gameObject.activeSelf);
            Assert.False(Menu.CollectTrophy[0].gameObject.activeSelf || Menu.CollectTrophy[1].gameObject.activeSelf);
        }

        [Fact]
        public void PaidRestoreUnlocksAllTips()
        {
            // The store's paid flag is static and outlives this test, so finally puts it back to
            // unpaid for the tests that follow.
            Store.SetPaid(true);
            try
            {
                Menu.Btn_ReturnBuy();
                Assert.Contains("Window_CW: 恢复购买成功", Output);
                Assert.True(GameDataManager.GetSetttingData("BuyAllTips", false));
            }
            finally
            {
                Store.SetPaid(false);
            }
        }
    }
}
