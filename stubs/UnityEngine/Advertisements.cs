// Stand-in for Unity Ads, an ad service: a video is always ready and, shown, reports Finished to its
// callback on a later frame (never inside Show).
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
        /// <summary>Stand-in only: the placements shown so far, latest last.</summary>
        public static readonly System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();

        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            shown.Add(placementId);
            Debug.Log("Advertisement: showing " + placementId);
            Engine.Later(() => showOptions?.resultCallback?.Invoke(ShowResult.Finished));
        }

        internal static void Reset() { shown.Clear(); }
    }
}
