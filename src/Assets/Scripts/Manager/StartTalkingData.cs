/*
 * Records a finished ad view; the shown method only writes a line to the Unity log.
 */
using UnityEngine;

namespace Takeout2
{
    /// <summary>
    /// 数据统计
    /// </summary>
    public static class StartTalkingData
    {
        #region Public Methods
        /// <summary>
        /// 看完一次广告
        /// </summary>
        public static void TalkingDataWatchAd()
        {
            Debug.Log("TalkingData: WatchAd");
        }
        #endregion
    }
}
