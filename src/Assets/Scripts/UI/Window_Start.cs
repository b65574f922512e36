/*
 * Drives the start screen and its mission-select panel. Open reads saved progress from
 * GameDataManager and uses it to switch on mission entries, unmask cleared mission signs, set the
 * sound, language and title views, mark collected gems and show the first-time hint. Picking a
 * mission goes through RefreshMissionInfo, which scrolls the list, grows the chosen sign with a
 * DOTween scale and fills in the collect counts. Btn_MissionClick then starts that mission, but
 * Mission22 needs all five gems and otherwise opens the gem tip panel through Btn_Gems. State is
 * shared through m_NowSelect (set by RefreshMissionInfo, read by Btn_MissionClick) and GemIndex
 * (set by Btn_Gems, read by LookTips).
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    public class Window_Start : WindowBase
    {
        #region Fields  字段
        /// <summary>
        /// One entry per mission; Open only ever activates these, for each index up to and
        /// including GameDataManager.Mission.
        /// </summary>
        public Image[] m_MissionLock; //

        /// <summary>
        /// One large sign per mission; RefreshMissionInfo shows only the selected one, growing it
        /// from scale 0.7 to 1.
        /// </summary>
        public Image[] m_MissionBigSign; //
        /// <summary>
        /// Masks over the large signs; Open disables them for cleared missions, or for all of them
        /// once PassAllLevel is saved.
        /// </summary>
        public Image[] m_MissionBigSignMask;
        public GameObject m_MissionSelectGo;
        public RectTransform MissionContent;
        public GameObject m_MissionInfo;
        public GameObject m_MissionCollectInfo;
        public Image[] CollectTrophy;
        public Text m_MissionText;
        public Text m_NowSelectMission;
        public Text m_NowSelectMissionNoCollect;
        public Text m_NowSelectMissionCollect;
        public Image[] m_Gems;
        public GameObject m_GemsTipPanel;
        public Text m_NeedGem;
        public Image[] m_PanelGems;
        public Image[] m_PanelGemsLight;
        public Text[] m_GemsText;
        public Image LookTipsBtn;
        public Text LockTipText;



        public Image[] Title;
        public Image m_Sound;
        public Text m_LanguageText;
        public Sprite[] m_SoundSprites;
        public Image MoreGameImage;
        public Sprite[] MoreGameSprites;
        public RectTransform BackButton;
        public RectTransform CollectButton;


        public Image[] FirstClick;

        public GameObject BtnRerurnBuy;
        public GameObject BtnAddAll;
        public GameObject BtnUnLock;
        public GameObject BtnCleanInfo;

        private static Action<bool, IAPResult> adz = null;

        //收集
        private string[] m_MissionCollectCount =
        {
            "0","1","2","4","3",
            "1","3","2","1","2",
            "3","2","2","2","4",
            "3","4","7","2","3",
            "3","5","3","4","4",
            "5","2","5","2","1",
        };

        /// <summary>
        /// Stays -1 until RefreshMissionInfo runs; Btn_MissionClick casts it straight to
        /// MissionName, so the select panel must have been refreshed first, which Btn_StartSelect
        /// does.
        /// </summary>
        private int m_NowSelect = -1;

        private int[] m_MissionInfoCollectCount = new int[]
        {
        };
        /// <summary>
        /// Number of values declared in MissionName.
        /// </summary>
        private int m_MaxMissionIndex = Enum.GetValues(typeof(MissionName)).Length;
        /// <summary>
        /// Set to the shown mission by RefreshMissionInfo and back to -1 when the info panel is
        /// closed.
        /// </summary>
        private int m_BeforeSelect = -1;

        /// <summary>
        /// Gem shown in the tip panel, 0 to 4 in the order blue, yellow, white, red, pink; LookTips
        /// builds its saved key from it.
        /// </summary>
        private int GemIndex;

        /// <summary>
        /// Counts Btn_Test presses; it is not reset in this class.
        /// </summary>
        private int TestClick;

        #endregion
        #region Unity Methods

        #endregion 

        #region Public Methods

        #endregion 
        #region Protected Methods

        #endregion
        #region Private Methods
        public Window_Start() : base() { }
        /// <summary>
        /// Rebuilds the start screen from saved data; Btn_UnLockMission calls it again to redraw
        /// after changing that data.
        /// </summary>
        public override void Open()
        {
            base.Open();
            SoundManager.Instance.PlayBGM(SoundName.Bgm_Normal);
            m_NeedGem.text = LanguageManager.Instance.GetText("176");
            AdManager.Instance.HideBannerAd();

            //任务
            for (int i = 0; i < m_MissionLock.Length; i++)
            {
                // Mission acts as the highest unlocked index: with Mission 3, entries 0 to 3 (four
                // entries) are switched on. Nothing here switches one off again.
                if (i <= GameDataManager.Mission)
                {
                    m_MissionLock[i].gameObject.SetActive(true);
                }
            }
            // Unlike the entries above, masks are removed only strictly below Mission: with
            // Mission 3, masks 0 to 2 go and the current mission stays masked until PassAllLevel
            // is saved.
            if (GameDataManager.GetSetttingData("PassAllLevel", false))
            {
                for (int i = 0; i < m_MissionBigSignMask.Length; i++)
                {
                    m_MissionBigSignMask[i].enabled = false;
                }
            }
            else
            {
                for (int i = 0; i < m_MissionLock.Length; i++)
                {
                    if (i < GameDataManager.Mission)
                    {
                        m_MissionBigSignMask[i].enabled = false;
                    }
                }
            }

            m_LanguageText.text = LanguageManager.Instance.GetText("10000");

            // Sprite 1 is the sound-off look and 0 the sound-on look; Btn_SoundClick uses the same
            // mapping.
            if (!GameDataManager.IsOpenSound)
            {
                m_Sound.sprite = m_SoundSprites[1];
            }
            else
            {
                m_Sound.sprite = m_SoundSprites[0];
            }

            SetBackButtonScale();
            Btn_SetTitle(GameDataManager.Language);
            // SetNativeSize resizes the image to the chosen sprite, since the two sprites may
            // differ in size.
            if (GameDataManager.m_Platform == GamePlatform.Google || GameDataManager.m_Platform == GamePlatform.Ios)
            {
                MoreGameImage.sprite = MoreGameSprites[0];
                MoreGameImage.SetNativeSize();
            }
            else
            {
                MoreGameImage.sprite = MoreGameSprites[1];
                MoreGameImage.SetNativeSize();
            }

            // First-time guide: until Mission1Finsh is saved, hint 0 is shown here, hint 1 by
            // Btn_StartSelect and Btn_MissionSelectClose, and hint 2 by RefreshMissionInfo; once
            // saved, all hints are hidden.
            if (!GameDataManager.GetSetttingData("Mission1Finsh", false))
            {
                FirstClick[0].Visiable();
            }
            else
            {
                ///判断数据
                for (int i = 0; i < FirstClick.Length; i++)
                {
                    FirstClick[i].InVisiable();
                }
            }
            GameDataManager.IsInGame = true;
            BtnRerurnBuy.SetActive(false);

            // m_Gems is ordered yellow, red, blue, pink, white, but m_PanelGems follows the
            // Btn_Gems order blue(0), yellow(1), white(2), red(3), pink(4), hence the crossed
            // indices. A white tint marks an owned gem, and nothing here turns a gem back off.
            if (GameDataManager.GetSetttingData("GetYellowGem", false))
            {
                m_Gems[0].SetActive(true);
                m_PanelGems[1].color = Color.white;
            }
            if (GameDataManager.GetSetttingData("GetRedGem", false))
            {
                m_Gems[1].SetActive(true);
                m_PanelGems[3].color = Color.white;
            }
            if (GameDataManager.GetSetttingData("GetBlueGem", false))
            {
                m_Gems[2].SetActive(true);
                m_PanelGems[0].color = Color.white;
            }
            if (GameDataManager.GetSetttingData("GetPinkGem", false))
            {
                m_Gems[3].SetActive(true);
                m_PanelGems[4].color = Color.white;
            }
            if (GameDataManager.GetSetttingData("GetWhiteGem", false))
            {
                m_Gems[4].SetActive(true);
                m_PanelGems[2].color = Color.white;
            }

        }
        /// <summary>
        /// Opens the list focused on GameDataManager.Mission, so the player lands on the furthest
        /// unlocked mission.
        /// </summary>
        public void Btn_StartSelect()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            m_MissionSelectGo.SetActive(true);

            if (!GameDataManager.GetSetttingData("Mission1Finsh", false))
            {
                FirstClick[1].Visiable();
            }
            RefreshMissionInfo(GameDataManager.Mission);
        }

        public void Btn_CloseSelect()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            m_MissionSelectGo.SetActive(false);
        }

        public void Btn_MissionSelect(int Missisonindex)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
                RefreshMissionInfo(Missisonindex);
        }

        /// <summary>
        /// DOComplete first jumps any running tween on that sign to its end, so the 0.3 s shrink
        /// starts from a settled scale. Only when the shrink finishes are all signs hidden and the
        /// first-time hint 1 shown again.
        /// </summary>
        public void Btn_MissionSelectClose(int Missisonindex)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
                m_BeforeSelect = -1;
                m_MissionInfo.SetActive(false);
                m_MissionBigSign[Missisonindex].DOComplete();
                m_MissionBigSign[Missisonindex].rectTransform.DOScale(new Vector2(0.7f, 0.7f), 0.3f).OnComplete(() =>
                {
                    for (int i = 0; i < m_MissionBigSign.Length; i++)
                    {
                        m_MissionBigSign[i].gameObject.SetActive(false);
                    }

                    if (!GameDataManager.GetSetttingData("Mission1Finsh", false))
                    {
                        FirstClick[1].Visiable();
                    }
                });
        }

        public void RefreshMissionInfo(int Missionindex)
        {
            // Scroll position is immediate (duration 0) and moves 70 units per mission: index 10
            // gives y 320, index 0 gives -380, and index 12 gives 460.
            MissionContent.DOAnchorPos(new Vector2(0, (Missionindex - 10) * 70 + 320), 0);

            m_MissionInfo.SetActive(true);
            // Every sign is hidden and snapped to 0.7 first, so only the selected one animates up
            // to full size.
            for (int j = 0; j < m_MissionBigSign.Length; j++)
            {
                m_MissionBigSign[j].gameObject.SetActive(false);
                m_MissionBigSign[j].rectTransform.DOScale(new Vector2(0.7f, 0.7f), 0);
            }
            for (int i = 0; i < m_MissionBigSign.Length; i++)
            {
                if (i == Missionindex)
                {
                    // Finishes any pending tween on this sign before the new grow tween starts, so
                    // the two don't overlap.
                    m_MissionBigSign[i].DOComplete();
                    m_MissionBigSign[i].gameObject.SetActive(true);
                    m_MissionBigSign[i].rectTransform.DOScale(new Vector2(1f, 1f), 0.3f);
                }
            }
            // The collect info is hidden only for Mission1.
            if (Missionindex != (int)MissionName.Mission1)
            {
                m_MissionCollectInfo.SetActive(true);
            }
            else
            {
                m_MissionCollectInfo.SetActive(false);
            }
            for (int i = 0; i < CollectTrophy.Length; i++)
            {
                CollectTrophy[i].SetActive(false);
            }
            // Mission22 shows trophy 1 until the collect flag M30Collect1 is saved, then trophy 2;
            // every other mission shows trophy 0.
            if (Missionindex != (int)MissionName.Mission22)
            {
                CollectTrophy[0].SetActive(true);
            }
            else
            {
                if (!GameDataManager.GetCollectData("M30Collect1", false))
                {
                    CollectTrophy[1].SetActive(true);
                }
                else
                {
                    CollectTrophy[2].SetActive(true);
                }
            }
            m_MissionText.text = LanguageManager.Instance.GetText("170");
            m_NowSelect = Missionindex;
            // The label is one-based: index 0 shows "1".
            m_NowSelectMission.text = (Missionindex + 1).ToString();
            // Collected count comes from collect data under "CollectM" plus the index, for example
            // "CollectM5", and shows "0" when nothing is saved. The total comes from
            // m_MissionCollectCount, which has 30 entries, so the index must be below 30.
            m_NowSelectMissionNoCollect.text = GameDataManager.GetCollectData("CollectM" + Missionindex, "0");
            m_NowSelectMissionCollect.text = m_MissionCollectCount[Missionindex];
            m_BeforeSelect = Missionindex;

            // Moves the first-time guide from the pick-a-mission hint to the next one.
            if (!GameDataManager.GetSetttingData("Mission1Finsh", false))
            {
                FirstClick[1].InVisiable();
                FirstClick[2].Visiable();
            }
        }

        public void Btn_MissionClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);

            // Mission22 starts only when all five gem flags are saved. Otherwise the tip panel
            // opens on the first missing gem, checked in the order blue, yellow, white, red, pink,
            // which matches the Btn_Gems indices 0 to 4.
            if (m_NowSelect == (int)MissionName.Mission22)
            {
                if (GameDataManager.GetSetttingData("GetYellowGem", false)
                    && GameDataManager.GetSetttingData("GetRedGem", false)
                    && GameDataManager.GetSetttingData("GetBlueGem", false)
                    && GameDataManager.GetSetttingData("GetPinkGem", false)
                    && GameDataManager.GetSetttingData("GetWhiteGem", false)
                    )
                {
                    GameManager.Instance.StartMission((MissionName)m_NowSelect);
                }
                else

                {
                    if (!GameDataManager.GetSetttingData("GetBlueGem", false))
                    {
                        Btn_Gems(0);
                    }
                    else if (!GameDataManager.GetSetttingData("GetYellowGem", false))
                    {
                        Btn_Gems(1);
                    }
                    else if (!GameDataManager.GetSetttingData("GetWhiteGem", false))
                    {
                        Btn_Gems(2);
                    }
                    else if (!GameDataManager.GetSetttingData("GetRedGem", false))
                    {
                        Btn_Gems(3);
                    }
                    else if (!GameDataManager.GetSetttingData("GetPinkGem", false))
                    {
                        Btn_Gems(4);
                    }

                    m_GemsTipPanel.SetActive(true);
                }
            }
            else
            {
                GameManager.Instance.StartMission((MissionName)m_NowSelect);
            }
        }
        /// <summary>
        /// 设置标题
        /// </summary>
        /// <param name="Language"></param>
        public void Btn_SetTitle(int Language)
        {
            for (int i = 0; i < Title.Length; i++)
            {
                Title[i].enabled = false;
            }

            // Language codes 1, 2 and 6 map to titles 0, 1 and 2; any other code leaves every
            // title hidden. Btn_LanguageClick cycles through the same three codes.
            switch (Language)
            {
                case 1:
                    Title[0].enabled = true;
                    break;
                case 2:
                    Title[1].enabled = true;
                    break;
                case 6:
                    Title[2].enabled = true;
                    break;
            }
        }



        private void SetBackButtonScale()
        {

            // Screens at least twice as long as they are wide get full-size buttons placed 50
            // units down; narrower ones (for example 16:9, about 1.78) get 0.8 scale and a 5-unit
            // offset. Both use duration 0, so the change is immediate.
            if (GameDataManager.ScreenAspect >= 2)
            {
                BackButton.DOScale(new Vector3(1f, 1f, 1f), 0);
                BackButton.DOAnchorPos(new Vector2(30, -50), 0);
                CollectButton.DOScale(new Vector3(1f, 1f, 1f), 0);
                CollectButton.DOAnchorPos(new Vector2(-30, -50), 0);
            }
            else
            {
                BackButton.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0);
                BackButton.DOAnchorPos(new Vector2(30, -5), 0);
                CollectButton.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0);
                CollectButton.DOAnchorPos(new Vector2(-30, -5), 0);
            }
        }

        /// <summary>
        /// 商店
        /// </summary>
        public void Btn_Shop()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowBuyAllTips();
        }
        /// <summary>
        /// 点赞
        /// </summary>
        public void Btn_Like()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);

            // The link opened depends on the build platform; any platform not listed falls back to
            // AppConst.LikeUrl.
            if (GameDataManager.m_Platform == GamePlatform.P3839)
            {
                Application.OpenURL("https://store.example/game");
            }
            else if (GameDataManager.m_Platform == GamePlatform.TapTap)
            {
                Application.OpenURL(AppConst.LikeTapUrl);
            }
            else if (GameDataManager.m_Platform == GamePlatform.MaoZhua)
            {
                Application.OpenURL("http://www.developer.example");
            }
            else if (GameDataManager.m_Platform == GamePlatform.P360GameHall)
            {
                Application.OpenURL("http://www.developer.example");
            }
            else
            {
                Application.OpenURL(AppConst.LikeUrl);
            }
        }
        /// <summary>
        /// 更多游戏
        /// </summary>
        public void Btn_MoreGame()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            // Some platforms open an external page; all others open the in-game Window_MoreGame.
            if (GameDataManager.m_Platform == GamePlatform.P3839)
            {
                Application.OpenURL("https://store.example/developer");
            }
            else if (GameDataManager.m_Platform == GamePlatform.MaoZhua)
            {
                Application.OpenURL("http://www.developer.example");
            }
            else if (GameDataManager.m_Platform == GamePlatform.P360GameHall)
            {
                Application.OpenURL("http://www.developer.example");
            }
            else {
                WindowManager.Instance.OpenWindow<Window_MoreGame>(WindowName.Window_MoreGame);
            }
        }

        /// <summary>
        /// 打开taptapUrl
        /// </summary>
        public void Btn_Taptap()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            Application.OpenURL("https://taptap.example/developer");
        }
        /// <summary>
        /// 打开微博
        /// </summary>
        public void Btn_Weibo()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);

            Application.OpenURL("https://social.example/developer/");
        }
        /// <summary>
        /// 设置
        /// </summary>
        public void Btn_Setting()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
        }

        public void Btn_Back()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            m_MissionSelectGo.SetActive(false);
        }


        public void Btn_SoundClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            // Turning sound off saves the flag, swaps the icon and stops sound. Turning it on
            // restarts sound, restarts the normal music and then plays the click effect again,
            // after the restart.
            if (GameDataManager.IsOpenSound)
            {
                //关闭音效

                GameDataManager.IsOpenSound = false;
                m_Sound.sprite = m_SoundSprites[1];
                SoundManager.Instance.StopSound();
            }
            else
            {
                GameDataManager.IsOpenSound = true;
                m_Sound.sprite = m_SoundSprites[0];
                SoundManager.Instance.StartSound();
                SoundManager.Instance.PlayBGM(SoundName.Bgm_Normal);
                SoundManager.Instance.PlayEffect(SoundName.effect_button);
            }
        }

        /// <summary>
        /// 更换语言--- 简 -繁- 日
        /// </summary>
        public void Btn_LanguageClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            // Cycles 1 to 2 to 6 and back to 1. An unknown code is left unchanged, but the title
            // and label are still refreshed.
            switch (GameDataManager.Language)
            {
                case 1://简转繁
                    GameDataManager.Language = 2;
                    break;

                case 2://繁转日
                    GameDataManager.Language = 6;
                    break;

                case 6://日转简
                    GameDataManager.Language = 1;
                    break;
            }
            Btn_SetTitle(GameDataManager.Language);
            // Reloads the language data before GetText, so the label is read after the reload.
            LanguageManager.Instance.GetLanguageInfo();
            m_LanguageText.text = LanguageManager.Instance.GetText("10000");
        }

        public void Btn_Collect()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            WindowManager.Instance.OpenWindow<Window_Collect>(WindowName.Window_Collect);
        }

        public void Btn_ReturnBuy()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            // Restore result: on success BuyAllTips is saved, which later lets LookTips reveal gem
            // hints without an ad; either way a notice window reports the outcome.
            IAPManager.Instance.RestoreTransaction((isSuss, iapItem) =>
            {
                if (isSuss)
                {
                    GameDataManager.SaveSetting("BuyAllTips", "1");
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowReturnBuySuccess();
                }
                else
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowReturnBuyFailed();
                }
            });
        }



        /// <summary>
        /// Reveals the hint for the gem at GemIndex and saves "LookGemInfo" plus that index, so
        /// Btn_Gems shows it directly next time. If BuyAllTips is saved, no ad is needed. Otherwise
        /// a finished reward ad is required, and an unavailable ad opens a not-ready notice
        /// instead.
        /// </summary>
        public void LookTips()
        {
            if (GameDataManager.GetSetttingData("BuyAllTips", false))
            {
                LookTipsBtn.SetActive(false);
                m_GemsText[1].SetActive(true);
                GameDataManager.SaveSetting("LookGemInfo" + GemIndex, "1");
                return;
            }
            if (AdManager.Instance.IsRewardAdOk())
            {
                AdManager.Instance.ShowRewardAd((isSucceed) =>
                {
                    if (isSucceed)
                    {
                        LookTipsBtn.SetActive(false);
                        m_GemsText[1].SetActive(true);
                        GameDataManager.SaveSetting("LookGemInfo" + GemIndex, "1");
                    }

                }, false

                        );
            }
            else
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAdNotReady();
            }
        }

        //宝石tip
        public void Btn_Gems(int index)
        {
            // Lights only the chosen gem. Text keys are built by string joining: for index 2 they
            // are "267", "262" and "272". The hint line is shown if the gem is owned or its
            // LookGemInfo flag is saved; otherwise it is hidden and LookTipsBtn is offered. An
            // index outside 0 to 4 only turns every light off and keeps the previous GemIndex.
            LockTipText.text = LanguageManager.Instance.GetText("177");
            for (int i = 0; i < m_PanelGemsLight.Length; i++)
            {
                m_PanelGemsLight[i].SetActive(false);
            }

            switch (index)
            {
                case 0:
                    m_PanelGemsLight[index].SetActive(true);
                    GemIndex = 0;
                    //这里更改文字
                    m_GemsText[0].text = LanguageManager.Instance.GetText("26" + (GemIndex + 5));
                    m_GemsText[1].text = LanguageManager.Instance.GetText("26" + (GemIndex));
                    m_GemsText[2].text = LanguageManager.Instance.GetText("27" + (GemIndex));
                    if (GameDataManager.GetSetttingData("GetBlueGem", false))
                    {
                        m_GemsText[1].SetActive(true);
                        LookTipsBtn.SetActive(false);
                    }
                    else
                    {
                        if (GameDataManager.GetSetttingData("LookGemInfo" + index, false))
                        {
                            LookTipsBtn.SetActive(false);
                            m_GemsText[1].SetActive(true);
                        }
                        else
                        {
                            m_GemsText[1].SetActive(false);
                            LookTipsBtn.SetActive(true);
                        }
                    }

                    break;
                case 1:
                    m_PanelGemsLight[index].SetActive(true);
                    GemIndex = 1;
                    //这里更改文字
                    m_GemsText[0].text = LanguageManager.Instance.GetText("26" + (GemIndex + 5));
                    m_GemsText[1].text = LanguageManager.Instance.GetText("26" + (GemIndex));
                    m_GemsText[2].text = LanguageManager.Instance.GetText("27" + (GemIndex));



                    if (GameDataManager.GetSetttingData("GetYellowGem", false))
                    {
                        m_GemsText[1].SetActive(true);
                        LookTipsBtn.SetActive(false);
                    }
                    else
                    {
                        if (GameDataManager.GetSetttingData("LookGemInfo" + index, false))
                        {
                            LookTipsBtn.SetActive(false);
                            m_GemsText[1].SetActive(true);
                        }
                        else
                        {
                            m_GemsText[1].SetActive(false);
                            LookTipsBtn.SetActive(true);
                        }
                    }
                    break;

                case 2:
                    m_PanelGemsLight[index].SetActive(true);
                    GemIndex = 2;
                    //这里更改文字
                    m_GemsText[0].text = LanguageManager.Instance.GetText("26" + (GemIndex + 5));
                    m_GemsText[1].text = LanguageManager.Instance.GetText("26" + (GemIndex));
                    m_GemsText[2].text = LanguageManager.Instance.GetText("27" + (GemIndex));
                    if (GameDataManager.GetSetttingData("GetWhiteGem", false))
                    {
                        m_GemsText[1].SetActive(true);
                        LookTipsBtn.SetActive(false);
                    }
                    else
                    {
                        if (GameDataManager.GetSetttingData("LookGemInfo" + index, false))
                        {
                            LookTipsBtn.SetActive(false);
                            m_GemsText[1].SetActive(true);
                        }
                        else
                        {
                            m_GemsText[1].SetActive(false);
                            LookTipsBtn.SetActive(true);
                        }
                    }


                    break;
                case 3:
                    m_PanelGemsLight[index].SetActive(true);
                    GemIndex = 3;
                    //这里更改文字
                    m_GemsText[0].text = LanguageManager.Instance.GetText("26" + (GemIndex + 5));
                    m_GemsText[1].text = LanguageManager.Instance.GetText("26" + (GemIndex));
                    m_GemsText[2].text = LanguageManager.Instance.GetText("27" + (GemIndex));
                    if (GameDataManager.GetSetttingData("GetRedGem", false))
                    {
                        m_GemsText[1].SetActive(true);
                        LookTipsBtn.SetActive(false);
                    }
                    else
                    {
                        if (GameDataManager.GetSetttingData("LookGemInfo" + index, false))
                        {
                            LookTipsBtn.SetActive(false);
                            m_GemsText[1].SetActive(true);
                        }
                        else
                        {
                            m_GemsText[1].SetActive(false);
                            LookTipsBtn.SetActive(true);
                        }
                    }

                    break;
                case 4:
                    m_PanelGemsLight[index].SetActive(true);
                    GemIndex = 4;
                    //这里更改文字
                    m_GemsText[0].text = LanguageManager.Instance.GetText("26" + (GemIndex + 5));
                    m_GemsText[1].text = LanguageManager.Instance.GetText("26" + (GemIndex));
                    m_GemsText[2].text = LanguageManager.Instance.GetText("27" + (GemIndex));
                    if (GameDataManager.GetSetttingData("GetPinkGem", false))
                    {
                        m_GemsText[1].SetActive(true);
                        LookTipsBtn.SetActive(false);
                    }
                    else
                    {
                        if (GameDataManager.GetSetttingData("LookGemInfo" + index, false))
                        {
                            LookTipsBtn.SetActive(false);
                            m_GemsText[1].SetActive(true);
                        }
                        else
                        {
                            m_GemsText[1].SetActive(false);
                            LookTipsBtn.SetActive(true);
                        }
                    }
                    break;
            }
        }

        public void Btn_Test()
        {
            TestClick++;
            // The three hidden buttons appear from the 101st press on.
            if (TestClick > 100)
            {
                BtnAddAll.SetActive(true);
                BtnUnLock.SetActive(true);
                BtnCleanInfo.SetActive(true);
            }
        }

        public void Btn_UnLockMission()
        {
            // Unlocks every mission and saves the pass and guide flags, then reruns Open so the
            // screen reflects the new data at once.
            GameDataManager.Mission = (int)MissionName.Mission22;
            if (!GameDataManager.GetSetttingData("PassAllLevel", false))
            {
                GameDataManager.SaveSetting("PassAllLevel", "1");
            }

            if (!GameDataManager.GetSetttingData("Mission1Finsh", false))
            {
                GameDataManager.SaveSetting("Mission1Finsh", "1");
            }
            Open();

        }
        public void Btn_LockMission()
        {
            // Erases all PlayerPrefs and the three saved files; the visible screen is not redrawn
            // here.
            PlayerPrefs.DeleteAll();
            FileManager.DeleteFile("GameTips");
            FileManager.DeleteFile("Setting");
            FileManager.DeleteFile("Collect");
        }

        public void Btn_Add()
        {
            GameDataManager.SaveSetting("BuyAllTips", "1");
        }
        #endregion
    }
}
