/*
 * Drives one UI character by pairing a sprite-frame animation with movement of its RectTransform.
 * MarkTime and CatRun both start the frame animation, stop it when a delay or a linear move
 * finishes, and then call an optional callback. RunStop halts a move partway by pausing the rect's
 * tweens and stopping the animation. ChangeSprite and SetStand swap the image for a sprite from an
 * asset bundle and resize the image to fit it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Takeout2
{
    public class Cat : MonoBehaviour
    {
        public PlayFrameBySprites m_PlayFrame;
        public RectTransform m_RectTransform;
        public Image m_Image;

        /// <summary>
        /// The animation plays for duration seconds through a delayed callback; endCall is
        /// null-checked, so callers may leave it out.
        /// </summary>
        public void MarkTime(float duration,System.Action endCall=null)
        {
            m_PlayFrame.Play();
            CoroutineManager.Instance.DelayStart(duration, () =>{
                m_PlayFrame.Stop();
                if(endCall!=null)endCall();
            });
        }
        
        public void CatRun(Vector2 pos,float duration,System.Action endCall)
        {
            m_PlayFrame.Play();
            // Linear easing gives a constant speed over the whole run. The frame animation is
            // stopped only in the completion callback, so a paused run needs RunStop to stop the
            // frames as well.
            m_RectTransform.DOAnchorPos(pos, duration).SetEase(Ease.Linear).OnComplete(() =>
            {
                m_PlayFrame.Stop();
                if(endCall!=null)endCall();
            });
        }

        public void SetPos(Vector2 pos)
        {
            m_RectTransform.anchoredPosition = pos;
        }

        public void ChangeSprite(string AB_SpriteName)
        {
            if (m_Image != null)
            {
                m_Image.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.takeout2textures, AB_SpriteName);
                // SetNativeSize resizes the rect to the new sprite's pixel size, so sprites of
                // different sizes change the layout.
                m_Image.SetNativeSize();
            }
        }

        public void SetStand()
        {
            if (m_Image != null)
            {
                m_Image.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.takeout2textures, "CatM2_01_0023_猫");
                m_Image.SetNativeSize();
            }
        }

        public void SetActive(bool flag)
        {
            gameObject.SetActive(flag);
        }

        public void RunStop()
        {
            // DOPause pauses the tweens on this rect rather than completing them, so CatRun's
            // completion callback and endCall do not run.
            m_RectTransform.DOPause();
            m_PlayFrame.Stop();
        }
    }
}
