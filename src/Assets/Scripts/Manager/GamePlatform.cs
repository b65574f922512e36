/*
 * Lists the six release platforms a build can target.
 */
namespace Takeout2
{
    /// <summary>
    /// 发布平台
    /// </summary>
    public enum GamePlatform
    {
        Google,
        Ios,
        P3839,
        TapTap,
        MaoZhua,
        P360GameHall,
    }
}
