namespace Takeout2
{
    /// <summary>
    /// 设置界面
    /// </summary>
    public class Window_Setting : WindowBase
    {
    }
}
