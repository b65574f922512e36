/*
 * Identifies the game's UI windows; Window_Bag opens the store by passing Window_Store to
 * WindowManager.OpenWindow.
 */
namespace Takeout2
{
    /// <summary>
    /// 界面名：预制体名与之相同 (资源包 windows)
    /// </summary>
    public enum WindowName
    {
        Window_Start,
        Window_Bag,
        Window_CW,
        Window_Store,
        Window_AlreadyBuyTip,
        Window_Setting,
        Window_MoreGame,
        Window_Collect,
        Window_Result,
    }
}
