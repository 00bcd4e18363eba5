/*
 * Shows the money price, gold price and name of the current shop car. It redraws only while the UI
 * is in the car shop state and the shop car counter is not negative.
 */
using UnityEngine;
using UnityEngine.UI;
public class CarShopView : BaseView
{
    public Text goldCostText;
    public Text moneyCostText;
    public Text carNameText;
        

    public override void UpdateView()
    {
        if (UIManager.ins.uistate == UIManager.UIState.CAR_SHOP && CarManager.ins.shopCarsCounter >= 0)
        {
            // The custom format groups digits in threes separated by spaces.
            moneyCostText.text = CarManager.ins.GetCurrentCarShopData().moneyCost.ToString("### ### ### ###");
            carNameText.text = CarManager.ins.GetCurrentCarShopData().name.ToString();
            goldCostText.text = CarManager.ins.GetCurrentCarShopData().goldCost.ToString("### ### ### ###");
           
        }
    } 
}
