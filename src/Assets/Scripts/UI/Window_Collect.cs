namespace Takeout2
{
    /// <summary>
    /// 收集界面
    /// </summary>
    public class Window_Collect : WindowBase
    {
    }
}
