/*
 * Reward pop-up for the selected event that lists each reward amount, offers a rewarded video when
 * an ad is ready, and grants the rewards when the back action runs. A finished ad hides the video
 * button, sets isMultiReward and redraws the amounts doubled, except RESPECT, before anything is
 * granted. GiveRewards passes isMultiReward to the credits manager, and isRewarded stops the back
 * action from granting twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using UnityEngine;
using UnityEngine.Advertisements;

public class RewardsDialog : BasePopUpDialog {

    public GameObject rewardedVideoButton;
    public bool isMultiReward;
    public bool isRewarded;

    public List<RewardViewItem> rewardViewItems;
    public void UpdateUI(List<EventReward> rewards, bool multiplyReward = false) {
        foreach (EventReward item in rewards) {
            // Rewards with no view item of the same itemID are skipped, and panels for items not
            // in the list keep their previous state.
            var viewItem = rewardViewItems.FirstOrDefault(f => f.itemID.Equals(item.itemID));

            if (viewItem != null) {

                if (multiplyReward && item.itemID != CurrencyItemID.RESPECT) {
                    viewItem.panel.SetActive(true);
                    // The amount is cast to int before doubling, so 7.6 shows as 14, while the
                    // plain branch prints the amount unconverted.
                    viewItem.amountText.text = ((int)item.amount * 2).ToString();
                } else {
                    viewItem.panel.SetActive(true);
                    viewItem.amountText.text = item.amount.ToString();
                }
            } 
        }
    }
    public void GiveRewards() {
        isRewarded = true;

        foreach (EventReward item in GameEventsManager.ins.selectedEvent.rewards) {

            // Each amount is truncated to int, and isMultiReward goes with every reward.
            ManagerLocator.Get<ICreditsManager>().GiveReward(item.itemID, (int)item.amount, isMultiReward);
        }
    }
    public void ShowRewardedVideo() {
        GameAdsProvider.ShowRewardedAd(HandleShowResult);
    }

    void HandleShowResult(ShowResult result) {
        switch (result) {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                rewardedVideoButton.SetActive(false);
                isMultiReward = true;
                UpdateUI(GameEventsManager.ins.selectedEvent.rewards, true);
                Debug.Log("Reward wideo ");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
    protected override void OnOpen(params object[] param) {
        // The video button is shown only if an ad is ready at the moment the dialog opens.
        rewardedVideoButton.SetActive(GameAdsProvider.IsReady());
        UpdateUI(GameEventsManager.ins.selectedEvent.rewards, false);

        base.OnOpen(param);
    }

    public override void UpdateView() {
        base.UpdateView();
    }
    public override void BackButtonActions() {
        // Rewards are granted at most once per dialog through this path; isRewarded is set to true
        // and never reset in this class.
        if (isRewarded == false) {
            GiveRewards();
        }
        base.BackButtonActions();
    }
}
