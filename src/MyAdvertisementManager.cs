using UnityEngine;

/// <summary>
/// The game's bridge to the 4399 ad SDK on Android. The rewarded video reports back through the
/// static fields of VideoLoader that the caller sets (rewardObject, rewardFunction, rewardId).
/// </summary>
public static class MyAdvertisementManager
{
    public static void showVideoAds()
    {
        Debug.Log("xy debug MyAdvertisementManager::showVideoAds method executed...");
        new AndroidJavaClass("org.roid.m4399.media.VideoLoader").CallStatic("show");
    }

    public static void showInnterAds(int position)
    {
        Debug.Log("xy debug MyAdvertisementManager::showInnterAds method executed..., position=" + position);
        new AndroidJavaClass("org.roid.m4399.media.InterstitialLoader").CallStatic("show", position);
    }

    public static void showBannerAds(bool visible)
    {
        Debug.Log("xy debug MyAdvertisementManager::showBannerAds method executed..., visible=" + visible);
        new AndroidJavaClass("org.roid.m4399.media.BannerLoader").CallStatic("show", visible);
    }
}
