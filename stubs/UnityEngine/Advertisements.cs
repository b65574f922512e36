// Stand-in for Unity Ads (UnityEngine.Advertisements): a reward ad that is always ready and reports it was watched.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) => true;
        public static void Show(string placementId, Action<ShowResult> onDone) => onDone?.Invoke(ShowResult.Finished);

        public static class Banner
        {
            public static void Hide() { }
        }
    }
}
