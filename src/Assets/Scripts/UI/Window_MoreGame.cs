namespace Takeout2
{
    /// <summary>
    /// 更多游戏界面
    /// </summary>
    public class Window_MoreGame : WindowBase
    {
    }
}
