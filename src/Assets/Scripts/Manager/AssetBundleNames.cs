/*
 * Bundle file names, each joined to the streaming assets path by AssetBundleManager, so every
 * value must match a built bundle file exactly.
 */
namespace Takeout2
{
    /// <summary>
    /// 资源包名
    /// </summary>
    public static class AssetBundleNames
    {
        #region Fields
        public const string takeout2textures = "takeout2textures";
        public const string uiroot = "uiroot";
        public const string windows = "windows";
        public const string missions = "missions";
        public const string sounds = "sounds";
        #endregion
    }
}
