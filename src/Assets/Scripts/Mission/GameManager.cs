/*
 * Boots the game from the first scene: it loads saved data, adds every manager to this object,
 * instantiates the UI root, then opens the start window. StartMission is the single path into a
 * mission, resetting windows and per-mission state before loading the new prefab.
 */
using UnityEngine;

namespace Takeout2
{
    /// <summary>
    /// 游戏入口：第一个场景的启动物体，创建各管理器和UIRoot并打开开始界面
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance;

        #region 启动
        private void Awake()
        {
            Instance = this;
            Application.targetFrameRate = 60;
            // Load must run before the managers are added, because AddComponent runs Awake at once
            // and LanguageManager and SoundManager read saved settings there.
            GameDataManager.Load();

            gameObject.AddComponent<CoroutineManager>();
            // AssetBundleManager comes before the UI root load below; UIRoot's own Awake sets
            // UIRoot.Instance, which windows and missions later use as their parent.
            gameObject.AddComponent<AssetBundleManager>();
            gameObject.AddComponent<LanguageManager>();
            gameObject.AddComponent<SoundManager>();
            gameObject.AddComponent<AdManager>();
            gameObject.AddComponent<IAPManager>();
            gameObject.AddComponent<TipManager>();
            gameObject.AddComponent<WindowManager>();
            gameObject.AddComponent<MissionManager>();

            GameObject uiRoot = Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.uiroot, "UIRoot"));
            uiRoot.name = "UIRoot";
        }

        private void Start()
        {
            // Opening the first window waits for Start, after every Awake above has set its
            // Instance.
            WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
        }
        #endregion

        #region 关卡
        public void StartMission(MissionName name)
        {
            Debug.Log("StartMission " + name);
            // The old mission goes first so LoadMission never leaves two missions under UIRoot.
            MissionManager.Instance.UnloadMission();
            WindowManager.Instance.CloseWindow(WindowName.Window_Start);
            WindowManager.Instance.CloseWindow(WindowName.Window_Result);
            GameDataManager.ClearOperation();
            // The loading background stops catching clicks so the new mission can be played.
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag).ClearItems();
            MissionManager.Instance.LoadMission(name);
            // LoadMission leaves m_MissionNow null when the bundle lacks this mission's prefab.
            if (MissionManager.Instance.m_MissionNow == null)
            {
                //没有这一关：回到开始界面
                WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
                WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
            }
        }
        #endregion
    }
}
