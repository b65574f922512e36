namespace Takeout2
{
    /// <summary>
    /// 内购结果
    /// </summary>
    public class IAPResult
    {
        #region Fields
        /// <summary>找到的商品 id</summary>
        public string[] ProductIds = new string[0];
        #endregion
    }
}
