// Stand-in for Unity Ads, namespace UnityEngine.Advertisements, as src/Egg.cs and
// src/UnityAdsHelper.cs call it. A rewarded video is always ready, and showing one logs it
// and ends at once as Finished through ShowOptions.resultCallback.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            UnityEngine.Debug.Log("Unity Ads: " + placementId + " shown, Finished");
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(ShowResult.Finished);
            }
        }
    }
}
