/*
 * Runs the currency shop pop-up. Start finds the in-app purchase object, subscribes to its
 * purchase callback, builds one row per configured pack and disables the main camera while the
 * shop is open. Rows call Buy, which forwards to the purchase object. The callback credits the
 * matching pack, turns ads off and syncs. A finished rewarded video grants gold as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Lowriders_Client.logic.BuyBundle;
using UnityEngine.Advertisements;

public class GetCurrencyMarketDialog : BasePopUpDialog
{
    public GameObject adsInfo;
    public LowridersIAP iap;
    public ScrollRect scroll;
    [SerializeField]
    private Transform marketItemsParent;

    public GoldMarketItemView marketItemPrefab;

    public List<CurrencyPackData> currencyList;

    public GameObject rewardedVideoItem;

    public void Start()
    {
        iap = FindObjectOfType<LowridersIAP>();
        // Paired with the unsubscribe in OnDestroy, so a destroyed dialog is no longer called
        // back.
        iap.PurchaseCallback += PurchaseSucces;
        Debug.Log("INIT  IOS : ");
        UpdateView();
        // Paired with EnableCamera(this) in OnDialogClose.
        MainCameraController.ins.DisableCamera(this);
        adsInfo.SetActive(AssistantLocator.Get<ISettingsAssistant>().adsIsActive);
    }

    public override void OnDialogClose()
    {        
        MainCameraController.ins.EnableCamera(this);
    }

    internal void Buy(string packId)
    {
        iap.Buy(packId);
    }

    public void OnDestroy()
    {
        iap.PurchaseCallback -= PurchaseSucces;
    }


    /// <summary>
    /// Adds one row per pack under marketItemsParent. A pack with no matching store product skips
    /// SetData and keeps the prefab's texts.
    /// </summary>
    public void UpdateView()
    {        
        foreach (var data in currencyList)
        {
            Debug.Log("INIT  IOS CURRENCY  : " + data.currencyCount + "   " + data.packID);
        }
        foreach (var data in currencyList)
        {        
            var go = Instantiate(marketItemPrefab);
            go.transform.SetParent(marketItemsParent);
            go.transform.localScale = Vector3.one;
            go._dialog = this;
            go.data = data;
            if (iap.GetProductDataByID(data.packID) != null)
            {
                go.SetData(iap.GetProductDataByID(data.packID));
            }                        
        }
        // The video row shows only if the ad placement is ready when the rows are built.
        rewardedVideoItem.SetActive(Advertisement.IsReady("rewardedVideo"));
        scroll.content.anchoredPosition = new Vector2(0, 0);
    }

    public void ShowVideo()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("You win reward");
            // "rewarded_video_gold" maps to 10 in GetAmountCurrency; skipped or failed videos give
            // nothing.
            ManagerLocator.Get<ICreditsManager>().GiveCurrency("GOLD_CURRENCY_ITEM_ID", GetAmountCurrency("rewarded_video_gold"));
        }
    }

    private void PurchaseSucces(string id)
    {
        // The purchase id is matched by packID. The credit is the pack's own currencyCount, while
        // the row label comes from GetAmountCurrency; an unknown id credits nothing, but the UI is
        // still refreshed.
        var gift = currencyList.FirstOrDefault(f => f.packID.Equals(id));
        if (gift != null)
        {
            ManagerLocator.Get<ICreditsManager>().GiveCurrency(gift.currency_item_id, gift.currencyCount);
            AssistantLocator.Get<ISettingsAssistant>().adsIsActive = false;
            SyncManager.ins.Autosync();
        }        
        UIManager.ins.Changed();
    }

    public void BuyTest()
    {
        iap.Buy("gold_pack_1");
    }

    public void OpenPromocodesDialog()
    {
        _dialogManager.Open<PromocodesDialog>();
    }

    /// <summary>
    /// Fixed amounts per pack id; any other id returns 0.
    /// </summary>
    public int GetAmountCurrency(string id)
    {
        switch (id)
        {
            case "gold_pack_1":
                return 300;

            case "gold_pack_2":
                return 550;

            case "gold_pack_3":
                return 1150;

            case "gold_pack_4":
                return 2500;

            case "gold_pack_5":
                return 9000;

            case "gold_pack_6":
                return 16500;

            case "rewarded_video_gold":
                return 10;   
        }
        return 0;
    }
}

/// <summary>
/// One configured pack: packID links the store product and the purchase callback, currency_item_id
/// and currencyCount are what a purchase credits, and packName is a translation key.
/// </summary>
[Serializable]
public class CurrencyPackData
{
    public int currencyCount;
    public string packID;
    public string packName;
    public Sprite packSprite;
    public string currency_item_id;
}
