/*
 * Keeps itself in Instance, finds Crafting on the GameController object in Awake, and holds the
 * requested index in rewardIndex while a video plays, so that HandleShowResult can pass it to
 * RewardCraft once the result arrives.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded videos of the craft panels: a finished video grants the craft through
/// Crafting.RewardCraft.
/// </summary>
public class AdmobAds : MonoBehaviour
{
    public static AdmobAds Instance;

    private Crafting craftingManager;
    private int rewardIndex;

    void Awake()
    {
        Instance = this;
        craftingManager = (Crafting)GameObject.Find("GameController").GetComponent(typeof(Crafting));
    }

    public void ShowRewardAd(int i)
    {
        Debug.Log("xy debug AdmobAds::ShowRewardAd method executed..., i=" + i);
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // Set only when a video starts; with no video ready the call does nothing.
            rewardIndex = i;
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            craftingManager.RewardCraft(rewardIndex);
        }
    }
}
