// Java-side stand-in for the 4399 ad SDK (org.roid.m4399.media), an ad service, reached through
// AndroidJavaClass. Like the SDK, the video reports its end on a later frame by UnitySendMessage to
// the object, method and id kept in VideoLoader's static fields; interstitials and banners only log.
using UnityEngine;

namespace org.roid.m4399.media
{
    public static class VideoLoader
    {
        const string Name = "org.roid.m4399.media.VideoLoader";

        public static void show()
        {
            Debug.Log("4399 ads: rewarded video");
            Engine.Later(() => com.unity3d.player.UnityPlayer.UnitySendMessage(
                (string)AndroidJavaObject.Static(Name, "rewardObject"),
                (string)AndroidJavaObject.Static(Name, "rewardFunction"),
                (string)AndroidJavaObject.Static(Name, "rewardId")));
        }
    }

    public static class InterstitialLoader
    {
        public static void show(int position) { Debug.Log("4399 ads: interstitial " + position); }
    }

    public static class BannerLoader
    {
        public static void show(bool visible) { Debug.Log("4399 ads: banner " + (visible ? "shown" : "hidden")); }
    }
}
