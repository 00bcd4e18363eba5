using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Starts the ads SDK and shows its ads: rewarded videos on request, and interstitials at the ad
/// points while the player has not turned ads off by a purchase.
/// </summary>
public class GameAdsProvider : MonoBehaviour
{
    public static GameAdsProvider ins;

    /// <summary>
    /// The placement of the videos that pay a reward when watched to the end.
    /// </summary>
    private const string RewardedPlacement = "rewardedVideo";

    /// <summary>
    /// The placement of the skippable ads shown between screens.
    /// </summary>
    private const string InterstitialPlacement = "video";

    /// <summary>
    /// The store game id of the ads SDK, set in the inspector.
    /// </summary>
    [SerializeField]
    private string _gameId = "";

    [SerializeField]
    private bool _testMode;

    private void Awake()
    {
        // The first instance becomes the shared one; a later copy removes only itself.
        if (ins == null)
        {
            ins = this;
        }
        else
        {
            Destroy(this);
            return;
        }

        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(_gameId, _testMode);
        }
    }

    private void OnDestroy()
    {
        if (ins == this)
        {
            ins = null;
        }
    }

    /// <summary>
    /// True when a rewarded video can be shown now.
    /// </summary>
    public static bool IsReady()
    {
        return Advertisement.isInitialized && Advertisement.IsReady(RewardedPlacement);
    }

    /// <summary>
    /// Shows a rewarded video; the callback hears Finished, Skipped or Failed on a later frame.
    /// </summary>
    public static void ShowRewardedAd(Action<ShowResult> callback)
    {
        var options = new ShowOptions { resultCallback = callback };
        Advertisement.Show(RewardedPlacement, options);
    }

    /// <summary>
    /// An ad point: shows an interstitial when one is ready, unless ads were turned off.
    /// </summary>
    public void PointShowAds()
    {
        if (!AssistantLocator.Get<ISettingsAssistant>().adsIsActive)
        {
            return;
        }
        if (Advertisement.isInitialized && Advertisement.IsReady(InterstitialPlacement))
        {
            Advertisement.Show(InterstitialPlacement);
        }
    }
}
