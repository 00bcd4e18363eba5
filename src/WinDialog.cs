/*
 * The results screen after a dance. OnOpen takes a DanceResult as its first parameter, updates the
 * dance count and total dance time, and shows the score, hit and accuracy percentages and the
 * selected event's rewards. A finished rewarded ad sets Reward2x, and GetReward passes that flag
 * when granting each reward. GoToGarage claims the rewards before navigating to the garage and
 * reopening car selection.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WinDialog : BaseDialog
{
    public GameObject      resultsDance;
    public Text            scoreText;
    public Text            resultsDanceHitsText;
    public Text            resultsDanceAccuracyText;
    public WinRewardsPanel rewardPanel;
    public GameObject      rewardedVideoButton;
    public bool isRewarded;
    public bool Reward2x;

    private DanceResult danceResult;

    protected override void OnOpen(params object[] param)
    {
        // The ad button is shown only if an ad is ready when the dialog opens.
        rewardedVideoButton.SetActive(GameAdsProvider.IsReady());
        danceResult = param[0] as DanceResult;
        // Dance stats are updated here, on open, before any reward is claimed.
        als.DanceCount++;
        als.FullDanceTime += (float) danceResult.playTime;
        scoreText.text = danceResult.score.ToString();
        resultsDanceHitsText.text = string.Format("{0}%", danceResult.percentOfHits);
        resultsDanceAccuracyText.text = string.Format("{0}%", danceResult.percentOfAccuracy);
        UpdateRewardsUI();
        base.OnOpen(param);
    }

    private void UpdateRewardsUI()
    {
        rewardPanel.UpdateUI(GameEventsManager.ins.selectedEvent.rewards);
    }

    public void ShowRewardedVideo()
    {
        GameAdsProvider.ShowRewardedAd(HandleShowResult);
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                rewardedVideoButton.SetActive(false);
                Reward2x = true;
                rewardPanel.UpdateUI(GameEventsManager.ins.selectedEvent.rewards, true);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void GetReward()
    {
        // isRewarded stops rewards from being granted twice; for example, a claim followed by
        // GoToGarage grants only once.
        if (isRewarded)
        {
            return;
        }

        isRewarded = true;
        foreach (EventReward eventReward in GameEventsManager.ins.selectedEvent.rewards)
        {
            // Reward2x is read at claim time, so a finished ad counts only if it completes before
            // this claim.
            ManagerLocator.Get<ICreditsManager>().GiveReward(eventReward.itemID, (int)eventReward.amount, Reward2x);
        }
      
    }

    public void ShareGame()
    {
        SocialManager.ins.ShareGame(danceResult, delegate { Debug.Log("Shared"); });
    }

    public void GoToGarage()
    {
        GetReward();
        ManagerLocator.Get<INavigationManager>().To("Garage").Go();
        OpenGarageDialogs();
    }

    private void OpenGarageDialogs()
    {
        _dialogManager.CloseAllDialogs();
        _dialogManager.Open<GarageSelectCarDialog>();
    }
}
