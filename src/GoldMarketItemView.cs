/*
 * Shows one currency pack row: the dialog assigns data and _dialog, SetData fills the labels from
 * a store product, and BuyItem sends the pack id back to the dialog.
 */
using Assets.Scripts.Lowriders_Client.logic.BuyBundle;
using UnityEngine;
using UnityEngine.UI;

public class GoldMarketItemView : MonoBehaviour
{
    public CurrencyPackData data;
    [SerializeField]
    private Text _packNameText;
    [SerializeField]
    private Text _realCostText;
    [SerializeField]
    private Text _currencyAmountText;
    [SerializeField]
    private Image _currencyPackImage;

    public GetCurrencyMarketDialog _dialog;

    public void BuyItem()
    {
        _dialog.Buy(data.packID);
    }

    internal void SetData(UnityEngine.Purchasing.Product product)
    {
        // The amount comes from the dialog's table (0 for unknown ids), and the price is the
        // store's localized string.
        _currencyAmountText.text= _dialog.GetAmountCurrency(data.packID).ToString();
        _realCostText.text= product.metadata.localizedPriceString;
        _packNameText.text = Lean.Localization.LeanLocalization.GetTranslationText(data.packName);
        _currencyPackImage.sprite = data.packSprite;
    }
}
