/*
 * Cycles an Image's sprite through m_Sprites at a fixed frame time, driven by Update while
 * playing. Play resets to the first frame and shows it at once; Stop freezes on the current frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    /// <summary>
    /// 逐帧播放Image的序列帧
    /// </summary>
    public class PlayFrameBySprites : MonoBehaviour
    {
        #region 数据
        public Sprite[] m_Sprites;
        public float m_FrameTime = 0.1f;
        public bool m_Loop = true;

        private Image m_Image;
        private bool m_Playing;
        private int m_Frame;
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
            // Only one frame advances per Update and the remainder is kept. With m_FrameTime 0.1
            // and a 0.25 s frame, m_Time becomes 0.25, the frame advances and 0.15 carries over,
            // so the next Update advances again.
            m_Time += Time.deltaTime;
            if (m_Time < m_FrameTime)
            {
                return;
            }
            m_Time -= m_FrameTime;
            if (m_Frame + 1 < m_Sprites.Length)
            {
                m_Frame++;
            }
            else if (m_Loop)
            {
                m_Frame = 0;
            }
            else
            {
                // A non-looping run ends with the last sprite still shown.
                m_Playing = false;
                return;
            }
            TargetImage.sprite = m_Sprites[m_Frame];
        }

        #region 播放
        public void Play()
        {
            m_Playing = true;
            m_Frame = 0;
            m_Time = 0;
            if (m_Sprites.Length > 0)
            {
                TargetImage.sprite = m_Sprites[m_Frame];
            }
        }

        public void Stop()
        {
            m_Playing = false;
        }
        #endregion
    }
}
