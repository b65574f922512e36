/*
 * Base for windows that WindowManager loads: Init records the window's name, Open shows it and
 * draws it above its siblings, and Close hides it. Btn_CloseWindow calls the virtual Close, so a
 * window's own override applies when the method is bound to a button.
 */
using UnityEngine;

namespace Takeout2
{
    /// <summary>
    /// 界面基类
    /// </summary>
    public class WindowBase : MonoBehaviour
    {
        #region Fields
        public WindowName m_WindowName;
        #endregion

        #region Public Methods
        public virtual void Init(WindowName Name)
        {
            m_WindowName = Name;
        }

        public virtual void Open()
        {
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
        }

        public void Btn_CloseWindow()
        {
            Close();
        }
        #endregion
    }
}
