using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the rims list in BuyRimsDialog, which creates it and gives it its rim.
/// </summary>
public class RimItemView : MonoBehaviour
{
    public Image icon;
    public Text costMoneyText;
    public Text costGoldText;

    public void SetData(RimsInfo rim)
    {
        icon.sprite = rim.icon;
        costMoneyText.text = rim.costMoney.ToString();
        costGoldText.text = rim.costGold.ToString();
    }
}
