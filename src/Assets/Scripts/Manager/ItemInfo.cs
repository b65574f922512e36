using System;

namespace Takeout2
{
    /// <summary>
    /// 道具信息 (Resources/Items.json)
    /// </summary>
    [Serializable]
    public class ItemInfo
    {
        #region Fields
        /// <summary>道具名, 背包里按它识别道具</summary>
        public string Name;
        /// <summary>道具图标在 takeout2textures 里的图片名</summary>
        public string SpriteName;
        #endregion
    }
}
