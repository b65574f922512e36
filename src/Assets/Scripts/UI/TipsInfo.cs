using System;

namespace Takeout2
{
    /// <summary>
    /// 提示信息 (Resources/Tips.json)
    /// </summary>
    [Serializable]
    public class TipsInfo
    {
        #region Fields
        /// <summary>M + 关卡序号(两位) + _ + 序号(两位), 如 M03_01</summary>
        public string ID;
        /// <summary>第几关 (从 1 开始)</summary>
        public int Mission;
        /// <summary>提示对应的操作名, 逗号分隔</summary>
        public string Condition;
        /// <summary>提示文字的 id</summary>
        public string TipLanguage;
        /// <summary>提示图片名</summary>
        public string PicName;
        #endregion
    }
}
