/*
 * Shows a shortage dialog for the currency ID passed to OnOpen, setting a matching icon and
 * localized message, and lets the gold case continue to the currency market.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class NotEnoughDialog : BaseDialog
{
    [SerializeField]
    private Sprite _goldImg;
    [SerializeField]
    private Sprite _moneyImg;

    [SerializeField]
    private Image _image;
    [SerializeField]
    private Text _text;

    private string _notEnoughID;

    protected override void OnOpen(params object[] param)
    {
        // A non-string or unrecognized first argument matches neither branch, so the image and
        // text keep their previous values.
        _notEnoughID = param[0] as string;

        if (_notEnoughID == "MONEY_CURRENCY_ITEM_ID")
        {
            _image.sprite = _moneyImg;
            _text.text = LeanLocalization.GetTranslationText("not_enough_money");
        }
        else if (_notEnoughID == "GOLD_CURRENCY_ITEM_ID")
            {
                // Only the gold case sets a color, so the money case keeps whatever tint the image
                // already has.
                _image.color = Color.yellow;
                _image.sprite = _goldImg;
                _text.text = LeanLocalization.GetTranslationText("not_enough_gold");
            }
    }

    public void GoToGoldMarket()
    {
        // The dialog always closes, but only the gold case opens the currency market, and only
        // after the connection check passes.
        if (_notEnoughID == "GOLD_CURRENCY_ITEM_ID")
        {
            Close();
            if (NoInternetConnection.CheckInternetStatusWithShowDialog(true))
                ManagerLocator.Get<IDialogManager>().Open<GetCurrencyMarketDialog>(false, null, new object[0]);
        }
        else
            Close();
    }
}
