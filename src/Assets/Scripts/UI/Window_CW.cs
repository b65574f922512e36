/*
 * Shows one localized message with a Yes button and an optional No button, and runs a stored
 * action on Yes. Every Show method goes through ShowMessage, which opens the window, replaces any
 * pending action, sets the text from a text id and shows No only when asked. Btn_Yes takes the
 * action, clears it and closes the window before invoking it. An action that shows another message
 * therefore reopens this window with its new action intact. Btn_No discards the action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    /// <summary>
    /// 提示框：一条消息, 确定/取消
    /// </summary>
    public class Window_CW : WindowBase
    {
        #region Fields
        public Text m_Message;
        public GameObject m_BtnNo;
        /// <summary>
        /// Null for notices that only inform; Yes then just closes the window.
        /// </summary>
        private Action m_OnYes;
        #endregion

        #region Public Methods
        public void ShowAdNotReady()
        {
            ShowMessage("UI_AdNotReady", null, false);
        }

        /// <summary>
        /// 去评价
        /// </summary>
        public void ShowAppraiseConfirm()
        {
            ShowMessage("UI_AppraiseConfirm", () =>
            {
                Application.OpenURL(AppConst.LikeUrl);
                GameDataManager.IsApprise = true;
            }, true);
        }

        /// <summary>
        /// 购买全部提示
        /// </summary>
        public void ShowBuyAllTips()
        {
            ShowMessage("UI_BuyAllTips", () =>
            {
                // The result arrives by callback. On success the setting BuyAllTips is stored as
                // "1" and a success notice follows; on failure, a failure notice reuses this
                // window.
                IAPManager.Instance.BuyAllTips((isSucc) =>
                {
                    if (isSucc)
                    {
                        GameDataManager.SaveSetting("BuyAllTips", "1");
                        ShowBuyAllTipsSucc();
                    }
                    else
                    {
                        ShowMessage("UI_BuyAllTipsFailed", null, false);
                    }
                });
            }, true);
        }

        public void ShowBuyAllTipsSucc()
        {
            ShowMessage("UI_BuyAllTipsSucc", null, false);
        }

        public void ShowReturnBuySuccess()
        {
            ShowMessage("UI_ReturnBuySuccess", null, false);
        }

        public void ShowReturnBuyFailed()
        {
            ShowMessage("UI_ReturnBuyFailed", null, false);
        }
        #endregion

        #region Buttons
        public void Btn_Yes()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            Action onYes = m_OnYes;
            m_OnYes = null;
            Close();
            if (onYes != null)
            {
                onYes();
            }
        }

        public void Btn_No()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            m_OnYes = null;
            Close();
        }
        #endregion

        #region Private Methods
        private void ShowMessage(string textId, Action onYes, bool hasNo)
        {
            Open();
            m_OnYes = onYes;
            m_Message.text = LanguageManager.Instance.GetText(textId);
            m_BtnNo.SetActive(hasNo);
            Debug.Log("Window_CW: " + m_Message.text);
        }
        #endregion
    }
}
