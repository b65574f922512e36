/*
 * Thin wrapper over Store for the all-tips purchase and for restoring earlier purchases; results
 * come back through callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Takeout2
{
    /// <summary>
    /// 内购
    /// </summary>
    public class IAPManager : MonoBehaviour
    {
        #region Fields
        public static IAPManager Instance;
        #endregion

        #region Unity Methods
        void Awake()
        {
            Instance = this;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// 购买全部提示
        /// </summary>
        public void BuyAllTips(Action<bool> onDone)
        {
            // The callback is handed straight to Store.Purchase, so when and whether it runs is up
            // to Store.
            Store.Purchase(AppConst.AllTipsProductId, onDone);
        }

        /// <summary>
        /// 恢复购买
        /// </summary>
        public void RestoreTransaction(Action<bool, IAPResult> onDone)
        {
            Store.Restore((isSucc, productIds) =>
            {
                IAPResult result = new IAPResult();
                // When Store reports no product ids, ProductIds keeps whatever IAPResult starts
                // with, and onDone still gets a result object rather than null.
                if (productIds != null)
                {
                    result.ProductIds = productIds;
                }
                if (onDone != null)
                {
                    onDone(isSucc, result);
                }
            });
        }
        #endregion
    }
}
