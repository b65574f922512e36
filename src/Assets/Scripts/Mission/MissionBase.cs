/*
 * Base for missions: both endings mark the mission ended through IsEnd and write a log line, and
 * MissionManager fills m_MissionName after instantiating the prefab. The protected setter lets
 * only missions themselves end a mission.
 */
using UnityEngine;

namespace Takeout2
{
    /// <summary>
    /// 关卡基类：子类先调用base，再播放各自的结局并打开结果界面
    /// </summary>
    public class MissionBase : MonoBehaviour
    {
        #region 数据
        public MissionName m_MissionName;

        /// <summary>
        /// 关卡已结束（成功或失败）
        /// </summary>
        public bool IsEnd { get; protected set; }
        #endregion

        #region 结局
        public virtual void DoFail(string operationName)
        {
            IsEnd = true;
            Debug.Log("Fail " + operationName);
        }

        public virtual void Succ()
        {
            IsEnd = true;
            Debug.Log("Succ");
        }
        #endregion
    }
}
