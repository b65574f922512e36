/*
 * Holds the full tip list read from Resources at Awake and tracks which tips the player has
 * unlocked in a persistent file of tip ids. Unlock state is never cached: every query rereads the
 * file, so deleting it takes effect at once. Missions are matched by each tip's Mission number.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Takeout2
{
    /// <summary>
    /// 提示：所有提示 (Resources/Tips.json) 和已解锁的提示 (文件 GameTips)
    /// </summary>
    public class TipManager : MonoBehaviour
    {
        #region Fields
        public static TipManager Instance;
        private const string m_UnLockFile = "GameTips";
        private List<TipsInfo> m_Tips = new List<TipsInfo>();
        #endregion

        #region Unity Methods
        void Awake()
        {
            Instance = this;
            LoadTips();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// 第 missionId 关 (从 1 开始) 的全部提示, 按顺序; 没有时为 null
        /// </summary>
        public List<TipsInfo> GetNowMissionAllTipsInfo(int missionId)
        {
            List<TipsInfo> tips = m_Tips.FindAll(tip => tip.Mission == missionId);
            // Callers get null rather than an empty list when the mission has no tips; the list
            // keeps the order of the tips file.
            return tips.Count > 0 ? tips : null;
        }

        /// <summary>
        /// 第 missionId 关已解锁的提示 ID
        /// </summary>
        public List<string> GetMissionAreadyBuyTips(int missionId)
        {
            List<string> ids = new List<string>();
            foreach (string id in ReadUnLockTips())
            {
                TipsInfo tip = GetTipInfoByID(id);
                // Unlocked ids with no entry in the tips file are skipped, as are tips of other
                // missions.
                if (tip != null && tip.Mission == missionId)
                {
                    ids.Add(id);
                }
            }
            return ids;
        }

        public TipsInfo GetTipInfoByID(string id)
        {
            return m_Tips.Find(tip => tip.ID == id);
        }

        public bool IsUnLock(string id)
        {
            return ReadUnLockTips().Contains(id);
        }

        public static void AddUnLockTip(string id)
        {
            List<string> ids = ReadUnLockTips();
            // An id already present is not saved again, so repeated unlocks leave the file
            // unchanged; the log line is written either way.
            if (!ids.Contains(id))
            {
                ids.Add(id);
                // The whole list is rewritten: ["a","b"] plus "c" saves ["a","b","c"].
                FileManager.SaveFile(m_UnLockFile, JsonManager.ToJson(ids));
            }
            Debug.Log("Tip: unlock " + id);
        }
        #endregion

        #region Private Methods
        private void LoadTips()
        {
            TextAsset asset = Resources.Load<TextAsset>("Tips");
            if (asset == null)
            {
                Debug.LogError("Tips not found");
                // A missing tips file leaves an empty list, so every lookup finds nothing instead
                // of failing.
                m_Tips = new List<TipsInfo>();
                return;
            }
            m_Tips = JsonManager.FromJson<List<TipsInfo>>(asset.text);
        }

        //每次从文件读, 清除存档后立即生效
        private static List<string> ReadUnLockTips()
        {
            string text = FileManager.ReadFile(m_UnLockFile);
            // No file, or an empty one, means nothing has been unlocked yet.
            if (string.IsNullOrEmpty(text))
            {
                return new List<string>();
            }
            return JsonManager.FromJson<List<string>>(text);
        }
        #endregion
    }
}
