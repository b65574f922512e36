// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service that answers unpaid unless a test sets it paid.
using System;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        static bool s_Paid;

        public static void SetPaid(bool paid) => s_Paid = paid;
        public static void Purchase(string productId, Action<bool> onDone) => onDone?.Invoke(s_Paid);
        public static void Restore(Action<bool, string[]> onDone) => onDone?.Invoke(s_Paid, s_Paid ? new[] { "all" } : Array.Empty<string>());
    }
}
