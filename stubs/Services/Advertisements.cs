// Stand-in for Unity Ads (UnityEngine.Advertisements): ads are always ready, and showing one reports at once
// that it was watched to the end (ShowResult.Finished).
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
        public static bool IsReady()
        {
            return true;
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ads: " + placementId + " shown, finished");
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}
