/*
 * Popup that offers the single exclusive car described by ExclusiveManager, for gold or for money.
 * Each buy method checks the matching balance and asks for confirmation through AreYouSureDialog.
 * Once confirmed, it takes the currency, grants the car with an autosync callback, shows a
 * localized purchase message, steps the garage selection forward and back, and closes.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class ExclusiveDialog : BasePopUpDialog 
{
    public Text carNameText;
    public Image bigImage;
    public Text costText;
    public Text costMoneyText;

    protected override void OnOpen(params object[] param)
    {
        // The title shows the car id rather than a localized name.
        carNameText.text = string.Format("EXCLUSIVE - {0}", ExclusiveManager.ins.data.carID);
        bigImage.sprite = ExclusiveManager.ins.GetExclusiveBigSprite();
        costText.text = ExclusiveManager.ins.data.goldCost.ToString();
        costMoneyText.text = ExclusiveManager.ins.data.moneyCost.ToString();
        base.OnOpen(param);
    }

    public void Buy()
    {
        // The purchase is built first but runs only when the player confirms it.
        var action = new Action(() =>
        {
            ManagerLocator.Get<ICreditsManager>().TakeCurrency("GOLD_CURRENCY_ITEM_ID", ExclusiveManager.ins.data.goldCost);
            CarManager.ins.GiveCarById(ExclusiveManager.ins.data.carID, () => 
            {
                SyncManager.ins.Autosync();
            });
            _dialogManager.Open<MessageDialog>(false, null, LeanLocalization.GetTranslationText("purchase_completed"));
            // Moving the garage selection forward and then back leaves it on the same position
            // while running CarManager's switch logic twice.
            CarManager.ins.NextCarGarage();
            CarManager.ins.PreviousCarGarage();
            Close();
        });

        // An equal balance is enough: goldCost 200 with Gold 200 opens the confirmation.
        if (als.Gold >= ExclusiveManager.ins.data.goldCost)
        {
            _dialogManager.Open<AreYouSureDialog>(param: new object[] { LeanLocalization.GetTranslationText("sure_buy_exclusive_car"), action });
        }
        else
        {
            _dialogManager.Open<NotEnoughDialog>(param: "GOLD_CURRENCY_ITEM_ID");
        }

    }

    public void BuyForMoney()
    {
        var action = new Action(() =>
        {
            ManagerLocator.Get<ICreditsManager>().TakeCurrency("MONEY_CURRENCY_ITEM_ID", ExclusiveManager.ins.data.moneyCost);
            CarManager.ins.GiveCarById(ExclusiveManager.ins.data.carID, () => 
            {
                SyncManager.ins.Autosync();
            });
            _dialogManager.Open<MessageDialog>(false, null, LeanLocalization.GetTranslationText("purchase_completed"));
            CarManager.ins.NextCarGarage();
            CarManager.ins.PreviousCarGarage();
            Close();
        });

        // Same flow as Buy, but with the money balance and money cost.
        if (als.Money >= ExclusiveManager.ins.data.moneyCost)
        {
            _dialogManager.Open<AreYouSureDialog>(param: new object[] { LeanLocalization.GetTranslationText("sure_buy_exclusive_car"), action });
        }
        else
        {
            _dialogManager.Open<NotEnoughDialog>(param: "MONEY_CURRENCY_ITEM_ID");
        }
    }
}
