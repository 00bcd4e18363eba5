/*
 * Car shop screen for the car CarManager currently points at in the shop list, showing its price,
 * discount, lock state and place in the list. UpdateView fills every text; it runs whenever
 * UIManager raises AnyChanged and after a gold unlock, while NextCar and PreviousCar only move
 * CarManager. Purchases and unlocks open an AreYouSureDialog whose parameters are the localized
 * question and then the action to run if the player confirms.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Lean.Localization;

public class CarShopDialog : BaseDialog 
{
    [SerializeField] GameObject _normalCostPanel;
    [SerializeField] GameObject _discountCostPanel;

    [SerializeField] Text _moneyCost;
    [SerializeField] Text _goldCost;

    [SerializeField] Text _oldGoldCost;
    [SerializeField] Text _discount;
    [SerializeField] Text _newCostWithDiscount;

    [SerializeField] Text _carName;

    [SerializeField] Text _carCounterText;

    [SerializeField] GameObject _carBuyPanel;
    [SerializeField] GameObject _carLockPanel;
    [SerializeField] Text _carUnlockLevel;
    [SerializeField] Text _unlockNowCost;

    private ShopCarData car;

    protected override void OnOpen(params object[] param) 
    {
        // Spawns the shop car before the base open logic runs.
        CarManager.ins.SpawnCarshopCar();
        base.OnOpen(param);
    }

    public override void UpdateView()
    {
        car = CarManager.ins.GetCurrentCarShopData();

        // A car is unlocked by level or by a gold unlock stored for CarManager.currentCarData's
        // id; with level 5 and unlockLevel 7 it stays locked unless that id was unlocked.
        var unlocked = GameManager.ins.GetCurrentLevel() >= (int)car.unlockLevel;
        if (!unlocked)
        {
            unlocked = als.IsOpenedCar(CarManager.ins.currentCarData.carID);
        }

        _unlockNowCost.text = car.goldForUnlockNow.ToString();
        _carBuyPanel.SetActive(unlocked);
        _carLockPanel.SetActive(!unlocked);
        _carUnlockLevel.text = String.Format("<color=#FF4858FF> {0} </color> LEVEL", car.unlockLevel);
        // A discount of zero or less shows the normal price panel, and a positive one shows the
        // discount panel; the texts of both panels are filled either way.
        _normalCostPanel.SetActive((int)car.discount <= 0);
        _discountCostPanel.SetActive((int)car.discount > 0);

        _goldCost.text = car.goldCost.ToString();
        _moneyCost.text = car.moneyCost.ToString();

        _oldGoldCost.text = car.goldCost.ToString();
        _discount.text = string.Format("{0}%", car.discount);
        // The discount is applied only to the gold cost, through ShopCalculator.DiscountCost.
        _newCostWithDiscount.text = ShopCalculator.DiscountCost((int)car.discount, (int)car.goldCost).ToString();
        _carName.text = LeanLocalization.GetTranslationText(car.name);

        // The counter is one-based: shopCarsCounter 0 with 12 shop cars shows "1/12".
        _carCounterText.text = string.Format("{0}/{1}", CarManager.ins.shopCarsCounter + 1, CarManager.ins.shopCars.Count);
    }

    public void NextCar() 
    {
        CarManager.ins.NextCar();
    }

    public void PreviousCar() 
    {
        CarManager.ins.PreviousCar();
    }

    public void BuyCarForGold() 
    {
        // The purchase is held in an action and runs only if the player confirms it in
        // AreYouSureDialog.
        var action = new Action(() => 
        {
            CarManager.ins.BuySelectedCarForGold();
        });

        _dialogManager.Open<AreYouSureDialog>(param: new object[] { LeanLocalization.GetTranslationText("are_you_sure_buy_car"), action });
    }

    public void BuyCarForMoney()
    {
        var action = new Action(() => 
        {
            CarManager.ins.BuySelectedCarForMoney();
        });

        _dialogManager.Open<AreYouSureDialog>(param: new object[] { LeanLocalization.GetTranslationText("are_you_sure_buy_car"), action });
    }

    public void UnlockSelectedCarForGold()
    {
        var unlockCar = new Action(() =>
        {
            als.SetOpenedCar(CarManager.ins.currentCarData.carID);
            ManagerLocator.Get<ICreditsManager>().TakeCurrency("GOLD_CURRENCY_ITEM_ID", (int)car.goldForUnlockNow);
            UpdateView();
        });

        // The balance is checked before asking for confirmation; with goldForUnlockNow 50, a
        // balance of exactly 50 is enough. After confirmation the action records the car as
        // unlocked, takes the gold and refreshes the view.
        if (als.Gold >= (int)car.goldForUnlockNow)
        {
            _dialogManager.Open<AreYouSureDialog>(param: new object[] { LeanLocalization.GetTranslationText("are_you_sure_unlock_car"), unlockCar });
        }
        else 
        {
            _dialogManager.Open<NotEnoughDialog>(param: "GOLD_CURRENCY_ITEM_ID");
        }
    }

    public override void BackButtonActions()
    {
        // Back closes this dialog, navigates to "Garage" and opens GarageSelectCarDialog there.
        Close();
        ManagerLocator.Get<INavigationManager>().To("Garage").Go();
        _dialogManager.Open<GarageSelectCarDialog>();
    }
}
