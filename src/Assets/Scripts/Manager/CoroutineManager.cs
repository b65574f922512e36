/*
 * Runs an action after a delay by starting a coroutine on this component, so callers can schedule
 * work without running coroutines of their own; UIRoot uses it for its top-text timer.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Takeout2
{
    /// <summary>
    /// 协程管理: 延时执行
    /// </summary>
    public class CoroutineManager : MonoBehaviour
    {
        #region Fields
        public static CoroutineManager Instance;
        #endregion

        #region Unity Methods
        void Awake()
        {
            Instance = this;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// seconds 秒 (游戏时间) 后执行 action
        /// </summary>
        public void DelayStart(float seconds, Action action)
        {
            StartCoroutine(DelayRun(seconds, action));
        }
        #endregion

        #region Private Methods
        private IEnumerator DelayRun(float seconds, Action action)
        {
            // WaitForSeconds follows Time.timeScale, so while the time scale stays 0 the action
            // does not fire; destroying this object also drops every pending action.
            yield return new WaitForSeconds(seconds);
            if (action != null)
            {
                action();
            }
        }
        #endregion
    }
}
