/*
 * Loads each window prefab from the windows bundle once, keeps it in a dictionary by name under
 * UIRoot, and reuses it on later requests. GetWindow loads without showing, OpenWindow loads and
 * shows, and CloseWindow acts only on a window already loaded and shown.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Takeout2
{
    /// <summary>
    /// 界面管理：每个界面只加载一次, 放在 UIRoot 下
    /// </summary>
    public class WindowManager : MonoBehaviour
    {
        #region Fields
        public static WindowManager Instance;
        private Dictionary<WindowName, WindowBase> m_Windows = new Dictionary<WindowName, WindowBase>();
        #endregion

        #region Unity Methods
        void Awake()
        {
            Instance = this;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// 取得界面 (第一次时加载, 不打开)
        /// </summary>
        public T GetWindow<T>(WindowName name) where T : WindowBase
        {
            return LoadWindow<T>(name, false);
        }

        public T OpenWindow<T>(WindowName name) where T : WindowBase
        {
            T window = LoadWindow<T>(name, true);
            if (window != null)
            {
                // Open runs even when the window is already showing, which moves it back above its
                // siblings.
                window.Open();
            }
            return window;
        }

        public void CloseWindow(WindowName name)
        {
            WindowBase window;
            // A window that was never loaded is not loaded just to close it.
            if (m_Windows.TryGetValue(name, out window) && window != null && window.gameObject.activeSelf)
            {
                window.Close();
            }
        }
        #endregion

        #region Private Methods
        private T LoadWindow<T>(WindowName name, bool isOpen) where T : WindowBase
        {
            WindowBase window;
            // The Unity null check treats a destroyed window as missing, so it is loaded again.
            if (m_Windows.TryGetValue(name, out window) && window != null)
            {
                // If the cached window is of a type other than T, the cast gives null.
                return window as T;
            }
            GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.windows, name.ToString());
            if (prefab == null)
            {
                Debug.LogError("No window " + name);
                return null;
            }
            // Without a UIRoot the window is created at the scene root.
            Transform parent = UIRoot.Instance != null ? UIRoot.Instance.transform : null;
            GameObject go = Instantiate(prefab, parent);
            go.name = name.ToString();
            T t = go.GetComponent<T>();
            m_Windows[name] = t;
            t.Init(name);
            if (!isOpen)
            {
                // If the prefab is active, its Awake has already run by the time a GetWindow load
                // hides it.
                go.SetActive(false);
            }
            return t;
        }
        #endregion
    }
}
