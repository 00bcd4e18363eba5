/*
 * Shows earned rewards by switching on the view item that matches each reward's currency and
 * writing its amount. It can optionally show doubled amounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class RewardViewItem
{
    public GameObject panel;
    public Text amountText;
    public CurrencyItemID itemID;
}

public class WinRewardsPanel : MonoBehaviour
{
    public List<RewardViewItem> rewardViewItems;

    public void UpdateUI(List<EventReward> rewards, bool multiplyReward = false)
    {
        foreach (var reward in rewards)
        {
            // Rewards with no matching view item are skipped, and with duplicate ids the first
            // item wins.
            var rewardViewItem = rewardViewItems.FirstOrDefault(f => f.itemID.Equals(reward.itemID));
            if(rewardViewItem != null)
            {
                // RESPECT is never doubled, even when doubling is requested.
                if (multiplyReward == true && reward.itemID != CurrencyItemID.RESPECT)
                {
                    rewardViewItem.panel.SetActive(true);
                    // The amount is cast to Int32 before doubling, so an amount of 15 shows as 30.
                    rewardViewItem.amountText.text =  ((Int32)reward.amount * 2).ToString();
                }
                else
                {
                    // Items are only switched on, never off, so items shown by an earlier call
                    // stay visible.
                    rewardViewItem.panel.SetActive(true);
                    rewardViewItem.amountText.text = reward.amount.ToString();
                }
            }
        }
    }
}
