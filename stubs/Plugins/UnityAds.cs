// Stand-in for Unity Ads (UnityEngine.Advertisements): ready once initialized; a shown ad is watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Debug.Log("Unity Ads: initialized " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady() { return initialized; }

        /// <summary>
        /// Reports Finished at once, even before Initialize; Unity Ads reports only after the ad
        /// has played.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Unity Ads: ad shown and finished");
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
