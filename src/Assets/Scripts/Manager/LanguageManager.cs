/*
 * Loads the text table from Resources for the current language and answers lookups by id.
 * GetLanguageInfo reads GameDataManager.Language, so that setting must be loaded before this
 * component's Awake; GameManager calls GameDataManager.Load before adding it. Call GetLanguageInfo
 * again after changing the language.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Takeout2
{
    /// <summary>
    /// 多语言文字 (Resources/Texts.json: id -> { 语言: 文字 })
    /// </summary>
    public class LanguageManager : MonoBehaviour
    {
        #region Fields
        public static LanguageManager Instance;
        private Dictionary<string, string> m_Texts = new Dictionary<string, string>();
        #endregion

        #region Unity Methods
        void Awake()
        {
            Instance = this;
            GetLanguageInfo();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// 按 GameDataManager.Language 加载文字
        /// </summary>
        public void GetLanguageInfo()
        {
            // Clearing first keeps no text from the previous language, so an id missing in the new
            // one is never shown with stale text.
            m_Texts.Clear();
            TextAsset asset = Resources.Load<TextAsset>("Texts");
            if (asset == null)
            {
                Debug.LogError("Texts not found");
                return;
            }
            Dictionary<string, Dictionary<string, string>> all = JsonManager.FromJson<Dictionary<string, Dictionary<string, string>>>(asset.text);
            string language = GameDataManager.Language.ToString();
            foreach (KeyValuePair<string, Dictionary<string, string>> pair in all)
            {
                string text;
                // An id with no entry for the current language uses its "1" entry; an id with
                // neither is left out, so GetText returns the id itself.
                if (pair.Value.TryGetValue(language, out text) || pair.Value.TryGetValue("1", out text))
                {
                    m_Texts[pair.Key] = text;
                }
            }
        }

        /// <summary>
        /// 当前语言的文字, 没有时返回 id
        /// </summary>
        public string GetText(string id)
        {
            string text;
            if (id != null && m_Texts.TryGetValue(id, out text))
            {
                return text;
            }
            // Returning the id (or null for a null id) shows the raw key on screen instead of
            // failing.
            return id;
        }
        #endregion
    }
}
