using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    /// <summary>
    /// 按间隔轮换Image的图片
    /// </summary>
    public class ExchangeImage : MonoBehaviour
    {
        #region 数据
        public Sprite[] m_Sprites;
        public float m_Interval = 0.2f;

        private Image m_Image;
        private bool m_Playing;
        private int m_Index;
        private float m_Time;
        #endregion

        /// <summary>
        /// 同一物体上的Image（物体未激活过时也能取到）
        /// </summary>
        private Image TargetImage
        {
            get
            {
                if (m_Image == null)
                {
                    m_Image = GetComponent<Image>();
                }
                return m_Image;
            }
        }

        private void Update()
        {
            if (!m_Playing || m_Sprites.Length == 0)
            {
                return;
            }
            m_Time += Time.deltaTime;
            if (m_Time < m_Interval)
            {
                return;
            }
            m_Time -= m_Interval;
            m_Index = (m_Index + 1) % m_Sprites.Length;
            TargetImage.sprite = m_Sprites[m_Index];
        }

        #region 播放
        public void PlayAnim()
        {
            m_Playing = true;
            m_Index = 0;
            m_Time = 0;
            if (m_Sprites.Length > 0)
            {
                TargetImage.sprite = m_Sprites[m_Index];
            }
        }

        public void StopAnim()
        {
            m_Playing = false;
        }
        #endregion
    }
}
