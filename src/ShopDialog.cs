/*
 * Shows the cart of pending tuning changes, totals their gold cost, and lets the player pay or
 * revert. Init reloads the car paint, rebuilds the cart through ShopManager, and spawns one item
 * view per product. An empty cart sends the player straight back to the tuning dialog.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShopDialog : BaseDialog
{
    public ShopItemView shopItemViewPrefab;

    public Transform       content;
    public Text            totalCostText;

    public void Start()
    {
        Init();
    }

    public void Init()
    {
        PaintManager.ins.ReloadCurrentCar(CarManager.ins.lastSpawnedCar);
        ShopManager.ins.FillShopCart();
        totalCostText.text = CalculateGoldCost().ToString();
        SpawnShopContent();
        // This check runs after the cart is filled. A cart with no products closes this dialog and
        // opens TuningDialog, yet the tuning data is still applied below.
        if (ShopManager.ins.shopCart.Count <= 0)
        {
            BackButtonActions();
        }

        CarManager.ins.ApplyTuningDataToCurrentCar();
    }

    public void SpawnShopContent()
    {
        content.Clear();
        foreach (var product in ShopManager.ins.shopCart)
        {
            ShopItemView spawnedItem = Instantiate(shopItemViewPrefab);
            spawnedItem.shopDialog = this;
            spawnedItem.transform.SetParent(content);
            spawnedItem.transform.localScale = Vector3.one;
            spawnedItem.product = product;
            spawnedItem.img.sprite = product.sprite;
            spawnedItem.UpdateInfo();
        }
    }

    public Sprite GetIconForShopCart(TuningProduct product)
    {
        return null;
    }

    public int CalculateGoldCost()
    {
        return ShopManager.ins.shopCart.Sum(s => s.GoldCost);
    }

    public void Buy()
    {
        ICreditsManager creditsManager = ManagerLocator.Get<ICreditsManager>();
        // Gold is cast to int before the comparison, and the cost is taken only when it fits. For
        // example, a 30-gold cart with 25 gold opens NotEnoughDialog instead.
        if (CalculateGoldCost() <= (int)creditsManager.Gold)
        {
            creditsManager.TakeCurrency("GOLD_CURRENCY_ITEM_ID", CalculateGoldCost());
            Close();
            CarManager.ins.SaveGarageCarTuning(ShopManager.ins.tunedCarData);
            _dialogManager.Open<GarageSelectCarDialog>(false);
            SyncManager.ins.Autosync();
        }
        else
        {
            _dialogManager.Open<NotEnoughDialog>(false, null, "GOLD_CURRENCY_ITEM_ID");
        }
    }

    public void RevertCarAndCloseDialog()
    {
        ShopManager.ins.RevertAllTuning();
        Close();
        _dialogManager.Open<GarageSelectCarDialog>(false);
    }

    public override void BackButtonActions()
    {
        Close();
        _dialogManager.Open<TuningDialog>(false);
    }
}
