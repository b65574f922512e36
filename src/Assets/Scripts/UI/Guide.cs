/*
 * Shows a one-step tutorial prompt, with a circle over the spot to tap and a text, then runs the
 * given callback when the player taps.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    /// <summary>
    /// 新手引导：提示点击一处, 点击后执行回调
    /// </summary>
    public class Guide : MonoBehaviour
    {
        #region Fields
        public RectTransform m_Circle;
        public Text m_Text;

        private string m_GuideId;
        private Action m_OnClick;
        #endregion

        #region Public Methods
        /// <summary>
        /// 在 pos 处显示半径 radius 的点击圈和文字
        /// </summary>
        public void InitClick(Vector2 pos, float radius, string guideId, Action onClick, int type, string text)
        {
            // Once the saved "HasGuide" setting is true, no prompt appears and onClick is never
            // stored, so it never runs.
            if (GameDataManager.GetSetttingData("HasGuide", false)) return;
            m_GuideId = guideId;
            m_OnClick = onClick;
            m_Circle.anchoredPosition = pos;
            // The size is the diameter: radius 40 gives an 80 by 80 circle.
            m_Circle.sizeDelta = new Vector2(radius * 2, radius * 2);
            m_Text.text = text;
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            Debug.Log("Guide: " + guideId + " " + text);
        }
        #endregion

        #region Buttons
        public void Btn_Click()
        {
            gameObject.SetActive(false);
            Debug.Log("Guide: " + m_GuideId + " click");
            Action onClick = m_OnClick;
            // Clearing the callback before calling it makes each prompt fire once, and lets the
            // callback start a new prompt without having it wiped.
            m_OnClick = null;
            if (onClick != null)
            {
                onClick();
            }
        }
        #endregion
    }
}
