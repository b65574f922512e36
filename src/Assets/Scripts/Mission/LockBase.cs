/*
 * Holds one flag that LockOpen sets; an override that skips the base call leaves it false.
 */
using UnityEngine;

namespace Takeout2
{
    /// <summary>
    /// 锁：打开后ComponentSkip不再提供跳过
    /// </summary>
    public class LockBase : MonoBehaviour
    {
        public bool m_LockOpend;

        public virtual void LockOpen()
        {
            m_LockOpend = true;
        }
    }
}
