/*
 * Small extension helpers: toggling a component's object, showing or hiding an Image by its alpha,
 * and filling a Text from the language table by TextID.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    /// <summary>
    /// 扩展方法
    /// </summary>
    public static class ExtendClass
    {
        #region Component
        /// <summary>
        /// 显示/隐藏组件所在的物体
        /// </summary>
        public static void SetActive(this Component component, bool isActive)
        {
            component.gameObject.SetActive(isActive);
        }
        #endregion

        #region Image
        /// <summary>
        /// 显示图片 (不透明), raycastTarget 决定能否点击
        /// </summary>
        public static void Show(this Image image, bool raycastTarget = true)
        {
            // Show and Hide change only the alpha and the click flag, never the object's active
            // state, so a hidden Image keeps its layout place and can still catch clicks if asked.
            SetAlpha(image, 1);
            image.raycastTarget = raycastTarget;
        }

        /// <summary>
        /// 隐藏图片 (透明), raycastTarget 决定能否点击
        /// </summary>
        public static void Hide(this Image image, bool raycastTarget = false)
        {
            SetAlpha(image, 0);
            image.raycastTarget = raycastTarget;
        }

        /// <summary>
        /// 显示图片, 可点击
        /// </summary>
        public static void Visiable(this Image image)
        {
            Show(image, true);
        }

        /// <summary>
        /// 隐藏图片, 不可点击
        /// </summary>
        public static void InVisiable(this Image image)
        {
            // Visiable and InVisiable are fixed forms of Show and Hide with their default click
            // flags.
            Hide(image, false);
        }

        private static void SetAlpha(Image image, float alpha)
        {
            Color color = image.color;
            color.a = alpha;
            image.color = color;
        }
        #endregion

        #region Text
        public static void SetText(this Text text, TextID id)
        {
            // The enum value becomes the text id, so TextID.Store looks up "105"; a missing entry
            // shows "105" itself.
            text.text = LanguageManager.Instance.GetText(((int)id).ToString());
        }
        #endregion
    }
}
