/*
 * Data for one player action in a mission (items granted, removed and required, a failure text id
 * and a name for the record), plus three empty virtual hooks for setup, tween finished and tween
 * reversed that subclasses override as needed.
 */
using UnityEngine;

namespace Takeout2
{
    /// <summary>
    /// 场景中一次操作：需要的道具、得到和删除的道具、记录的操作名
    /// </summary>
    public class OperationBase : MonoBehaviour
    {
        #region 数据
        public string[] m_GetItemNames;
        public string[] m_DeleteItemNames;
        public string m_NeedSelectItemName;
        public string m_FailedTopTextId;
        public string m_OperationName;
        #endregion

        #region 虚方法
        public virtual void Init()
        {
        }

        /// <summary>
        /// 动画播放完成
        /// </summary>
        public virtual void CompleteTween()
        {
        }

        /// <summary>
        /// 动画倒放回起点
        /// </summary>
        public virtual void FlipTween()
        {
        }
        #endregion
    }
}
