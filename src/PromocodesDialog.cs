/*
 * Redeems promo codes against a server. A press sends the typed code as a "CheckPromo" request
 * decoded with Newtonsoft into a PromoCode, with at most one request per delay seconds. A
 * successful reply with a positive amount is paid out by its good type. An error shows an expired
 * notice. Status text fades in and out through ShowStatusMessage.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;


/// <summary>
/// Server reply: good picks the reward branch, amount is how much is given, and extra holds the car
/// id for CAR_ITEM.
/// </summary>
[System.Serializable]
public class PromoCode
{
    public CurrencyItemID good;
    public string extra = string.Empty;
    public int amount = 1;
    public string comment = "comment";

    public string promocode = string.Empty;
}

public class PromocodesDialog : BasePopUpDialog
{

    public InputField InputField;
    public Text StatusText;
    public Button CheckPromocodeButton;

    /// <summary>
    /// Starting at 0 with a 5-second delay, the first press works only once Time.time passes 5; a
    /// press at 3 s shows "Try later".
    /// </summary>
    public float lastPush = 0;
    public float delay = 5;


    public void Start()
    {
        CheckPromocodeButton.onClick.AddListener(ChehckPromo);

    }
    public void ChehckPromo()
    {
        // Example: after a request at 20 s, the next is allowed once Time.time passes 25.
        if (lastPush + delay < Time.time)
        {

            ShowStatusMessage("Wait", Color.white);

            PhpRequest<PromoCode> req = new PhpRequest<PromoCode>(new PhpClient(), "CheckPromo", string.Empty);
            req.AddBytesData(InputField.text);
            req.serializer = EnumJsonSerializer.NEWTONSOFT;
            req.Execute();

            req.WhenSuccess += (PromoCode data) =>
            {
                // A null reply or an amount of zero or less gives nothing, and the status stays
                // "Wait".
                if (data != null && data.amount>0)
                {
                    PromocodeResult(data);
                }
            };
            req.WhenError += () =>
            {
                ShowStatusMessage("Promocode Expired ", Color.red);
            };

            Debug.Log ("ChehckPromo");
            // Only sent requests move the timer, so "Try later" presses do not extend the wait.
            lastPush = Time.time;
        }
        else
        {
            ShowStatusMessage("Try later", Color.yellow);
        }


    }

    public void PromocodeResult(PromoCode promo)
    {
        // A good type matched by none of these branches gives nothing.
        if (promo.good == CurrencyItemID.GOLD_CURRENCY_ITEM_ID)
        {
            ManagerLocator.Get<ICreditsManager>().GiveCurrency(CurrencyItemID.GOLD_CURRENCY_ITEM_ID, promo.amount);
            _dialogManager.Open<MessageDialog>(false, null, "Congratulation you have received <color=yellow>" + promo.amount + "</color> Gold coins");

        }
        else if (promo.good == CurrencyItemID.MONEY_CURRENCY_ITEM_ID)
        {

            ManagerLocator.Get<ICreditsManager>().GiveCurrency(CurrencyItemID.MONEY_CURRENCY_ITEM_ID, promo.amount);
            _dialogManager.Open<MessageDialog>(false, null,"Congratulationyou have received " + promo.amount + " Money");


        }
        else if (promo.good == CurrencyItemID.EXPERIENCE)
        {


            ManagerLocator.Get<ICreditsManager>().GiveReward(CurrencyItemID.EXPERIENCE, promo.amount, false,false);
            _dialogManager.Open<MessageDialog>(false, null,"Congratulationyou have received " + promo.amount + " experience");


        }
        else if (promo.good == CurrencyItemID.CAR_ITEM)
        {

            // The sync and the message run only from the car-grant callback.
            CarManager.ins.GiveCarById(promo.extra, () =>
            {
                SyncManager.ins.Autosync();
                _dialogManager.Open<MessageDialog>(false, null, "Congratulationyou have received  new cool car - " + promo.extra);

            });
        }
    }

    public void ShowStatusMessage(string message, Color color)
    {
        // The current alpha is kept so the fade starts from where the text is now.
        StatusText.color = new Color(color.r, color.g, color.b, StatusText.color.a);

        // Any running fade with this id is stopped, so a new message restarts the sequence.
        DOTween.Kill("alphaAnim");

        StatusText.text = message;

        // Fades in over one second, then, after a 3-second delay, a second tween with the same id
        // fades it out over one second.
        DOTween.ToAlpha(() => StatusText.color, x => StatusText.color = x, 1, 1).SetId("alphaAnim").OnComplete(
            () => DOTween.ToAlpha(() => StatusText.color, x => StatusText.color = x, 0, 1).SetDelay(3).SetId("alphaAnim"));
    }
}
