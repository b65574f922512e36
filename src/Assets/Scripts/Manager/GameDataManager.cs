/*
 * Keeps the game's saved state in two stores. Single values (gold, ad count, language, sound,
 * unlocked mission) go straight to PlayerPrefs and are saved on every set. Collections and
 * settings are string-to-string dictionaries that each call reads whole from a named file and
 * writes whole back through FileManager and JsonManager. Item definitions come from the Items text
 * resource into a cache keyed by name, which GetItemInfo fills on first use if Load has not run.
 * The set of operations done in the current run lives only in memory and is emptied by Load.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Takeout2
{
    /// <summary>
    /// 游戏数据: 本局操作, 收集, 设置, 金币, 语言, 声音, 进度
    /// </summary>
    public static class GameDataManager
    {
        #region Fields
        public static GamePlatform m_Platform = GamePlatform.Google;

        public static bool IsWhiteBag = false;
        public static bool IsAppriseLoading;
        public static bool IsInGame;
        public static bool IsApprise;

        private const string m_SettingFile = "Setting";
        private const string m_CollectFile = "Collect";

        //本局已做的操作
        private static HashSet<string> m_Operations = new HashSet<string>();
        /// <summary>
        /// Null until LoadItems runs; if the Items resource is missing it stays an empty
        /// dictionary, so GetItemInfo logs and returns null for every name without trying to load
        /// again.
        /// </summary>
        private static Dictionary<string, ItemInfo> m_Items;
        #endregion

        #region Properties
        public static int Gold
        {
            get { return PlayerPrefs.GetInt("Gold", 0); }
            // Every set is written to disk at once with PlayerPrefs.Save, so a value survives even
            // if the app is killed right after.
            set { PlayerPrefs.SetInt("Gold", value); PlayerPrefs.Save(); }
        }

        public static int AdCount
        {
            get { return PlayerPrefs.GetInt("AdCount", 0); }
            set { PlayerPrefs.SetInt("AdCount", value); PlayerPrefs.Save(); }
        }

        /// <summary>1 简体, 2 繁體, 6 日本語</summary>
        public static int Language
        {
            // With nothing stored yet this gives 1, the first language in the list above.
            get { return PlayerPrefs.GetInt("Language", 1); }
            set { PlayerPrefs.SetInt("Language", value); PlayerPrefs.Save(); }
        }

        public static bool IsOpenSound
        {
            // Stored as the int 1 or 0; a missing key counts as sound on.
            get { return PlayerPrefs.GetInt("IsOpenSound", 1) == 1; }
            set { PlayerPrefs.SetInt("IsOpenSound", value ? 1 : 0); PlayerPrefs.Save(); }
        }

        /// <summary>已解锁的最高关卡 (从 0 开始)</summary>
        public static int Mission
        {
            get { return PlayerPrefs.GetInt("Mission", 0); }
            set { PlayerPrefs.SetInt("Mission", value); PlayerPrefs.Save(); }
        }

        /// <summary>屏幕高宽比</summary>
        public static float ScreenAspect
        {
            // Fixed at 16/9 (about 1.78) and not measured from the real screen.
            get { return 16f / 9f; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// 游戏启动时读取数据
        /// </summary>
        public static void Load()
        {
            // Empties the operation set, then rebuilds the item cache from scratch, then resets
            // the three run flags.
            ClearOperation();
            LoadItems();
            IsAppriseLoading = false;
            IsInGame = false;
            IsApprise = false;
        }

        /// <summary>
        /// 0 暂停, 1 继续
        /// </summary>
        public static void GamePause(int state, bool isWindow)
        {
            // Only state 0 or state 1 changes Time.timeScale; any other value leaves the current
            // scale as it is.
            if (state == 0)
            {
                Time.timeScale = 0;
            }
            else if (state == 1)
            {
                Time.timeScale = 1;
            }
        }

        #region Operation 本局操作
        public static void SetOperation(string operationName)
        {
            // A HashSet, so recording the same operation twice has no further effect.
            m_Operations.Add(operationName);
        }

        public static bool GetOperation(string operationName)
        {
            return m_Operations.Contains(operationName);
        }

        public static void ClearOperation()
        {
            m_Operations.Clear();
        }
        #endregion

        #region Item 道具
        /// <returns>道具信息, 没有这个道具时为 null</returns>
        public static ItemInfo GetItemInfo(string itemName)
        {
            if (m_Items == null)
            {
                LoadItems();
            }
            ItemInfo info;
            // The null check comes first because Dictionary.TryGetValue throws on a null key; a
            // null name is logged and gives null like an unknown one.
            if (itemName != null && m_Items.TryGetValue(itemName, out info))
            {
                return info;
            }
            Debug.LogError("No item " + itemName);
            return null;
        }
        #endregion

        #region Collect 收集
        /// <summary>
        /// 记录一个收集, 新收集时第 place 关的收集数加一
        /// </summary>
        public static void AddCollect(string collectName, MissionType place)
        {
            // A collect that is already recorded returns before anything is written, so its
            // mission's count is raised only once.
            Dictionary<string, string> data = ReadData(m_CollectFile);
            if (data.ContainsKey(collectName))
            {
                return;
            }
            data[collectName] = "1";
            // The count key is the MissionType's int value minus one: a place whose value is 3
            // raises "CollectM2".
            string countKey = "CollectM" + ((int)place - 1);
            string count;
            // A missing count starts from 0; a stored count that is not an integer makes int.Parse
            // throw before anything is saved.
            int old = data.TryGetValue(countKey, out count) ? int.Parse(count) : 0;
            data[countKey] = (old + 1).ToString();
            SaveData(m_CollectFile, data);
            Debug.Log("Collect " + collectName);
        }

        /// <summary>
        /// 第 n 关的收集数 ("CollectM" + n)
        /// </summary>
        public static string GetCollectData(string key, string defaultValue)
        {
            string value;
            return ReadData(m_CollectFile).TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// 是否已有这个收集
        /// </summary>
        public static bool GetCollectData(string key, bool defaultValue)
        {
            // True when the key exists, otherwise the default, so a default of true always gives
            // true.
            return ReadData(m_CollectFile).ContainsKey(key) || defaultValue;
        }
        #endregion

        #region Setting 设置
        public static bool GetSetttingData(string name, bool defaultValue)
        {
            string value;
            // Only the exact text "1" reads as true; any other stored text reads as false and the
            // default is used only when the key is absent.
            return ReadData(m_SettingFile).TryGetValue(name, out value) ? value == "1" : defaultValue;
        }

        public static void SaveSetting(string name, string value)
        {
            Dictionary<string, string> data = ReadData(m_SettingFile);
            data[name] = value;
            SaveData(m_SettingFile, data);
        }
        #endregion
        #endregion

        #region Private Methods
        private static void LoadItems()
        {
            // A fresh dictionary replaces the old cache before loading; if two items share a Name,
            // the later one in the file wins.
            m_Items = new Dictionary<string, ItemInfo>();
            TextAsset asset = Resources.Load<TextAsset>("Items");
            if (asset == null)
            {
                Debug.LogError("Items not found");
                return;
            }
            foreach (ItemInfo info in JsonManager.FromJson<List<ItemInfo>>(asset.text))
            {
                m_Items[info.Name] = info;
            }
        }

        private static Dictionary<string, string> ReadData(string fileName)
        {
            // A missing or empty file reads as an empty dictionary, so the first save creates the
            // store.
            string text = FileManager.ReadFile(fileName);
            if (string.IsNullOrEmpty(text))
            {
                return new Dictionary<string, string>();
            }
            return JsonManager.FromJson<Dictionary<string, string>>(text);
        }

        private static void SaveData(string fileName, Dictionary<string, string> data)
        {
            FileManager.SaveFile(fileName, JsonManager.ToJson(data));
        }
        #endregion
    }
}
