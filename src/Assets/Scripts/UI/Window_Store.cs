/*
 * Runs the store screen: gold count, a watch-ad-for-gold button and rating buttons, with a
 * one-hour ad cooldown once 20 reward ads have been counted. Open starts or resumes that cooldown
 * by saving the start time, in Unix seconds, under PlayerPrefs "AdCellTime" and setting
 * m_WaitTime. Update then recomputes the remaining time every frame and clears AdCount when it
 * runs out. Close refreshes gold and runs m_CloseCallBack once.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// 商店界面
/// </summary>

namespace Takeout2
{
    public class Window_Store : WindowBase
    {
        #region Fields
        public Text m_Title;

        public Text[] m_Prices;
        public Text[] m_TipNum;

        public GameObject m_WatchAdGo;
        public GameObject m_TapLikeGo;
        public GameObject m_GoogleLikeGo;
        public Text TapWatchText;
        public Text TapLikeText;
        public Text GoogleWatchText;
        public Text GoogleLikeText;
        private string[] m_ProductNames;
        /// <summary>
        /// Run once by Close and then cleared, so a caller must set it again for each opening.
        /// </summary>
        public Action m_CloseCallBack = null;

        private float m_LeaveTime = 0;
        //剩余等待 多少秒
        private int m_WaitTime = 0;

        public Text m_Gold;
        public GameObject WaitPop;
        private static Action<bool> aed = null;

        private int m_NowLanguage = -1;
        public Text m_AdCeiling;
        public Text m_WaitText;

        private bool isRun;

        public Text m_Preferential;
        public Text m_Unlimited;
        public Text m_InfiniteGold;

        public GameObject BuyBargainObject;
        #endregion

        #region Unity Methods

        void Update()
        {
            UpdateOneTime();
        }

        /// <summary>
        /// 计时器
        /// </summary>
        private void UpdateOneTime()
        {
            // Ticks only while the ad cap is reached and Open has set m_WaitTime above zero. The
            // remaining time is 3600 minus the elapsed seconds: with the saved start at 1000 and
            // now at 2800, 1800 seconds are left and shown as 00:30:00. At zero or below, the
            // saved time and the ad count are both reset.
            if (GameDataManager.AdCount >= 20)
            {
                if (m_WaitTime > 0)
                {
                    // Seconds since 1970, taken from the local clock; Open uses the same formula,
                    // so the difference between the two is consistent.
                    long now_abs = (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;

                    long old_abs = long.Parse(PlayerPrefs.GetString("AdCellTime", "0"));

                    int leftSeconds = 3600 - (int)(now_abs - old_abs);
                    if (leftSeconds <= 0)
                    {
                        ///冷却好了
                        PlayerPrefs.SetString("AdCellTime", "0");
                        GameDataManager.AdCount = 0;

                    }
                    else
                    {
                        // Colons must be escaped in a custom TimeSpan format string.
                        TimeSpan span = new TimeSpan(0, 0, 0, leftSeconds);
                        if (m_WaitText != null)
                        {
                            m_WaitText.text = string.Format("{0:hh\\:mm\\:ss}", span);

                        }
                    }
                }
            }

        }

        #endregion

        #region Public Methods
        public override void Init(WindowName Name)
        {
            base.Init(Name);
            RefreshGoldCount();
        }
        public Window_Store() : base() { }
        public override void Open()
        {
            base.Open();
            Debug.Log("GameDataManager.IsAppriseLoading    " + GameDataManager.IsAppriseLoading);
            TapWatchText.text = LanguageManager.Instance.GetText("143");
            TapLikeText.text = LanguageManager.Instance.GetText("138");
            GoogleWatchText.text = LanguageManager.Instance.GetText("143");
            GoogleLikeText.text = LanguageManager.Instance.GetText("138");
            m_Preferential.text = LanguageManager.Instance.GetText("179");
            m_Unlimited.text = LanguageManager.Instance.GetText("178");
            ShowOrHiddenLikeButton();
            RefreshGoldCount();
            if (m_NowLanguage != GameDataManager.Language)
            {
                m_Title.SetText(TextID.Store);

            }

            if (GameDataManager.GetSetttingData("BuyBargain", false))
            {
                BuyBargainObject.SetActive(false);
            }

            // A missing or zero saved time starts a fresh hour. Otherwise the remainder is 3600
            // minus the elapsed seconds: a start saved 10 minutes ago gives 3000. A negative
            // remainder clears the cooldown right away.
            if (GameDataManager.AdCount >= 20)
            {
                if (PlayerPrefs.HasKey("AdCellTime"))
                {
                    Debug.Log("已有");

                    long now_abs = (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;

                    long old_abs = long.Parse(PlayerPrefs.GetString("AdCellTime", "0"));

                    if (old_abs <= 0)
                    {
                        PlayerPrefs.SetString("AdCellTime", now_abs.ToString());
                        m_WaitTime = 3600;
                    }
                    else
                    {
                        long gap = now_abs - old_abs;
                        m_WaitTime = (int)(3600 - gap);

                        if (m_WaitTime < 0)
                        {
                            ///冷却好了
                            PlayerPrefs.SetString("AdCellTime", "0");
                            GameDataManager.AdCount = 0;

                        }
                    }

                }
                else
                {
                    Debug.Log("没有");
                    long now_abs = (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
                    PlayerPrefs.SetString("AdCellTime", now_abs.ToString());
                    m_WaitTime = 3600;
                }
            }

            GameDataManager.GamePause(1, true);

        }

        public override void Close()
        {
            base.Close();
            RefreshGoldCount();
            GameDataManager.GamePause(1, true);
            // Cleared after the call so a later Close doesn't run it a second time.
            if (m_CloseCallBack != null)
            {
                m_CloseCallBack();
                m_CloseCallBack = null;
            }
            Debug.Log("商店检测-----" + gameObject.activeInHierarchy);
        }

        public void RefreshGoldCount()
        {

            // Below 1000 gold the number is shown; at 1000 or more it is swapped for the
            // infinite-gold label.
            if (GameDataManager.Gold < 1000)
            {
                m_InfiniteGold.enabled = false;
                m_Gold.enabled = true;
                m_Gold.text = GameDataManager.Gold.ToString();
            }
            else
            {
                m_InfiniteGold.enabled = true;
                m_Gold.enabled = false;
            }

        }

        #endregion

        #region Private Methods
        public void Btn_WatchAd()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            // At the cap, only the wait popup opens. Otherwise each finished ad adds 1 gold and 1
            // to AdCount, and both windows redraw their gold. Nothing happens if no ad is ready.
            // The cooldown start time is only written by Open, so it begins the next time the
            // store opens after the 20th ad.
            if (GameDataManager.AdCount >= 20)
            {
                m_AdCeiling.text = LanguageManager.Instance.GetText("107");
                WaitPop.SetActive(true);
            }
            else
            {
                if (AdManager.Instance.IsRewardAdOk())
                {
                    AdManager.Instance.ShowRewardAd((isSucc) =>
                    {
                        if (isSucc)
                        {
                            GameDataManager.Gold += 1;
                            GameDataManager.AdCount += 1;
                            WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag).RefreshGoldCount();
                            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store).RefreshGoldCount();
                        }
                    }, false);
                }
            }
        }
        public void Btn_Like()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);

            Application.OpenURL(AppConst.LikeUrl);
            GameDataManager.IsAppriseLoading = true;
        }
        /// <summary>
        /// 给5星好评
        /// </summary>
        public void Btn_Evaluate()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraiseConfirm();
        }

        public void ShowOrHiddenLikeButton()
        {
            // Rating buttons appear only when Mission is at least 4 and no rating is recorded yet.
            if (GameDataManager.Mission >= 4 && !GameDataManager.IsApprise)
            {
                m_TapLikeGo.SetActive(true);
                m_GoogleLikeGo.SetActive(true);
            }
            else
            {
                m_TapLikeGo.SetActive(false);
                m_GoogleLikeGo.SetActive(false);
            }
        }
        #endregion
    }
}
