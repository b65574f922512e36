/*
 * Root of the UI. Its Awake publishes Instance, makes the loading background ignore clicks and
 * hides the guide and top text. ShowTop shows a translated line on top and hides it after 2
 * seconds unless a newer line has replaced it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    /// <summary>
    /// 界面根节点：界面和关卡都在它下面; 遮挡点击的背景, 新手引导, 顶部提示
    /// </summary>
    public class UIRoot : MonoBehaviour
    {
        #region Fields
        public static UIRoot Instance;

        public Image m_LoadingBg;
        public Guide m_Guide;
        public Text m_TopText;

        private int m_TopIndex;
        #endregion

        #region Unity Methods
        void Awake()
        {
            Instance = this;
            m_LoadingBg.raycastTarget = false;
            m_Guide.gameObject.SetActive(false);
            m_TopText.gameObject.SetActive(false);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// 顶部显示一条文字, 约2秒后消失
        /// </summary>
        public void ShowTop(string textId)
        {
            string text = LanguageManager.Instance.GetText(textId);
            m_TopText.text = text;
            m_TopText.gameObject.SetActive(true);
            m_TopText.transform.SetAsLastSibling();
            Debug.Log("Top: " + text);
            // The counter makes only the latest call hide the text. Lines at 0 s (index 1) and 1.5
            // s (index 2) leave the 2 s callback doing nothing, and the text hides at 3.5 s.
            int index = ++m_TopIndex;
            CoroutineManager.Instance.DelayStart(2, () =>
            {
                if (index == m_TopIndex)
                {
                    m_TopText.gameObject.SetActive(false);
                }
            });
        }
        #endregion
    }
}
