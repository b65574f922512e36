namespace Takeout2
{
    /// <summary>
    /// 固定文字的 id (Resources/Texts.json)
    /// </summary>
    public enum TextID
    {
        Store = 105,
    }
}
