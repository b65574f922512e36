/*
 * Pops a panel open by activating it and tweening its scale from half size to full in 0.2 seconds
 * with DOTween; closing hides it at once without a tween.
 */
using UnityEngine;
using DG.Tweening;

namespace Takeout2
{
    /// <summary>
    /// 弹出面板
    /// </summary>
    public class PopBase : MonoBehaviour
    {
        #region 按钮
        public virtual void Btn_Open()
        {
            gameObject.SetActive(true);
            transform.localScale = new Vector3(0.5f, 0.5f, 1);
            transform.DOScale(Vector3.one, 0.2f);
        }

        public virtual void Btn_Close()
        {
            gameObject.SetActive(false);
        }
        #endregion
    }
}
