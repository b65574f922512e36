namespace Takeout2
{
    /// <summary>
    /// 常量
    /// </summary>
    public static class AppConst
    {
        #region Fields
        /// <summary>好评地址</summary>
        public const string LikeUrl = "https://store.example/game";
        /// <summary>TapTap 好评地址</summary>
        public const string LikeTapUrl = "https://taptap.example/game";
        /// <summary>购买全部提示的商品 id</summary>
        public const string AllTipsProductId = "com.takeout2.alltips";
        #endregion
    }
}
