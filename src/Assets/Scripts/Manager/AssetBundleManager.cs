/*
 * Loads asset bundles from the streaming assets folder by file name and hands out assets from
 * them. Each bundle is opened on first use and kept in a dictionary for the rest of the run, so
 * later loads from the same bundle reuse it; nothing here unloads a bundle.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Takeout2
{
    /// <summary>
    /// 资源包加载 (Application.streamingAssetsPath)
    /// </summary>
    public class AssetBundleManager : MonoBehaviour
    {
        #region Fields
        public static AssetBundleManager Instance;
        private Dictionary<string, AssetBundle> m_Bundles = new Dictionary<string, AssetBundle>();
        #endregion

        #region Unity Methods
        void Awake()
        {
            Instance = this;
        }
        #endregion

        #region Public Methods
        public T LoadAsset<T>(string bundleName, string assetName) where T : Object
        {
            return GetBundle(bundleName).LoadAsset<T>(assetName);
        }

        /// <summary>
        /// 从图片包 takeout2textures 加载
        /// </summary>
        public T LoadAsset<T>(string assetName) where T : Object
        {
            // The one-argument overload is shorthand for the textures bundle, so sounds, windows
            // and missions must use the two-argument form.
            return LoadAsset<T>(AssetBundleNames.takeout2textures, assetName);
        }
        #endregion

        #region Private Methods
        private AssetBundle GetBundle(string bundleName)
        {
            AssetBundle bundle;
            // Caching matters because Unity refuses to load the same bundle file a second time
            // while the first copy is still loaded.
            if (!m_Bundles.TryGetValue(bundleName, out bundle))
            {
                bundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, bundleName));
                m_Bundles[bundleName] = bundle;
            }
            return bundle;
        }
        #endregion
    }
}
