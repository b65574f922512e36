/*
 * Exposes PlayFrameBySprites playback as PlayAnim and StopAnim; looping comes from the inherited
 * m_Loop, which defaults to true.
 */
namespace Takeout2
{
    /// <summary>
    /// 按间隔轮换Image的图片 (循环播放的序列帧)
    /// </summary>
    public class ExchangeImage : PlayFrameBySprites
    {
        #region 播放
        public void PlayAnim()
        {
            Play();
        }

        public void StopAnim()
        {
            Stop();
        }
        #endregion
    }
}
