/*
 * Wraps the Unity Ads rewarded placement. Other code asks whether an ad is loaded, then asks to
 * show it and gets a single bool telling whether the player watched it to the end. Awake publishes
 * the component as Instance, so it must be added (as GameManager does) before anything calls it.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Takeout2
{
    /// <summary>
    /// 广告
    /// </summary>
    public class AdManager : MonoBehaviour
    {
        #region Fields
        public static AdManager Instance;
        private const string m_RewardPlacementId = "rewardedVideo";
        #endregion

        #region Unity Methods
        void Awake()
        {
            Instance = this;
        }
        #endregion

        #region Public Methods
        public bool IsRewardAdOk()
        {
            return Advertisement.IsReady(m_RewardPlacementId);
        }

        /// <summary>
        /// 激励广告, 看完时 onDone(true)
        /// </summary>
        public void ShowRewardAd(Action<bool> onDone, bool NotReadyMessage)
        {
            // When no ad is ready, the callback runs at once with false, before this method
            // returns; the optional window only informs the player.
            if (!IsRewardAdOk())
            {
                if (NotReadyMessage)
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAdNotReady();
                }
                if (onDone != null)
                {
                    onDone(false);
                }
                return;
            }
            // Only ShowResult.Finished counts as success; a skipped or failed show reports false.
            Advertisement.Show(m_RewardPlacementId, (result) =>
            {
                if (onDone != null)
                {
                    onDone(result == ShowResult.Finished);
                }
            });
        }

        public void HideBannerAd()
        {
            Advertisement.Banner.Hide();
        }
        #endregion
    }
}
