/*
 * The main tuning menu. On start it enables the garage camera orbit, rebuilds the shop cart, and
 * shows the shop button only when ShopManager.CarIsChanged reports a change; it then reapplies
 * tuning and sets the handbrake. Each open method closes this dialog before opening the chosen
 * sub-dialog.
 */
using UnityEngine;

public class TuningDialog : BasePopUpDialog
{
    [SerializeField] private GameObject buttonShop;

    public void Start()
    {
        GarageCameraAnimations.ins.camOrbit.enabled = true;
        ShopManager.ins.FillShopCart();
        buttonShop.gameObject.SetActive(ShopManager.ins.CarIsChanged());

        CarManager.ins.ApplyTuningDataToCurrentCar();
        BaseCarController bc = CarManager.ins.lastSpawnedCar.GetComponent<BaseCarController>();
        bc.Handbrake(true);
    }

    public void OpenRimsDialog()
    {
        Close();
        _dialogManager.Open<BuyRimsDialog>(false);
    }

    public void OpenPaintDialog()
    {
        Close();
        _dialogManager.Open<PaintCarDialog>(false);
    }

    public void OpenVinylsDialog()
    {
        Close();
        _dialogManager.Open<DecalsDialog>(false);
    }

    public void OpenContinentalKitsDialog()
    {
    }

    public void OpenTiresDialog()
    {
    }

    public void OpenCoolerDialog()
    {
    }

    public void OpenDetailsDialog()
    {
        Close();
        _dialogManager.Open<TuningDetailsDialog>(false);
    }

    #region Overrided METHODS
    
    /// <summary>
    /// Leaving with changes routes through ShopDialog so they can be bought or reverted; otherwise
    /// it returns to car selection.
    /// </summary>
    public override void BackButtonActions()
    {
        Close();
        if (ShopManager.ins.CarIsChanged())
        {
            _dialogManager.Open<ShopDialog>(false);
        }
        else
        {
            _dialogManager.Open<GarageSelectCarDialog>(false);
        }
    }
    
    #endregion
}
