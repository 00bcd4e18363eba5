/*
 * Rim shop that lists each configured RimsInfo as a RimItemView under a content transform and
 * tracks one selected rim. Start takes the current garage car and builds the list, and each
 * rebuild re-selects the rim saved in that car's tuning. Selecting a rim shows it on the spawned
 * car, saves the tuning and signals a UI change. Buying compares the stored money or gold balance,
 * takes the currency through the credits manager and writes the rim id into the car's tuning, or
 * opens NotEnoughDialog when the balance is short.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

public class BuyRimsDialog : BaseDialog
{
    [SerializeField] private RimItemView _viewPrefab;
    
    [SerializeField] private Transform _Content;

    [SerializeField] private List<RimsInfo> _rims;

    [SerializeField] private GameObject _buyPanel;
    
    [SerializeField] private Text _costMoneyText;

    [SerializeField] private Text _costGoldText; 

    [SerializeField] private RimsInfo selectedRim;

    private CarData selectedCar;

    private ISettingsAssistant _settingsAssistant;

    public void Start()
    {
        _settingsAssistant = AssistantLocator.Get<ISettingsAssistant>();
        selectedCar = CarManager.ins.currentCarData;
        UpdateView();

    }

    /// <summary>
    /// This method does not override the base virtual, so BaseDialog's AnyChanged subscription
    /// calls the empty base UpdateView, not this rebuild; that also keeps SelectRim's
    /// UIManager.Changed call from running the rebuild again.
    /// </summary>
    public void UpdateView()
    {
        _Content.Clear();

        foreach (var rim in _rims)
        {
            RimItemView view = Instantiate(_viewPrefab);
            view.transform.SetParent(_Content);
            // SetParent keeps the world position by default, so the local position and scale are
            // reset afterwards to sit each item cleanly in the content.
            view.transform.localPosition = Vector3.zero;
            view.transform.localScale = Vector3.one;
            view.SetData(rim);
        }

        // Re-applies the rim already saved on the car, which also saves the tuning again.
        SelectRim(selectedCar.tuning.rimsID);

    }

    public bool IsSelectedRim(int id)
    {
        return selectedCar.tuning.rimsID.Equals(id);
    }

    public RimsInfo GetSelectedRimInfo(int id)
    {
        // Returns null when no entry has the id.
        return _rims.FirstOrDefault(s => s.id.Equals(id));
    }

    public void SelectRim(int id)
    {
        selectedRim = GetSelectedRimInfo(id);
        // Only the spawned car's look changes here; tuning.rimsID is left alone, so the saved
        // tuning keeps the rim that was last bought.
        CarManager.ins.lastSpawnedCar.ChangeAllRims(id);
        CarManager.ins.SaveGarageCarTuning(selectedCar);
        UIManager.ins.Changed();
     
    }

    public void BuySelectedRimForMoney()
    {
        // An equal balance is enough: costMoney 500 with Money 500 goes through.
        if (selectedRim.costMoney <= _settingsAssistant.Money)
        {
            ManagerLocator.Get<ICreditsManager>().TakeCurrency("MONEY_CURRENCY_ITEM_ID", selectedRim.costMoney);
            selectedCar.tuning.rimsID = selectedRim.id;
            CarManager.ins.SaveGarageCarTuning(selectedCar);
        }
        else
        {
            ManagerLocator.Get<IDialogManager>().Open<NotEnoughDialog>(param: "MONEY_CURRENCY_ITEM_ID");
        }
    }

    public void BuySelectedRimForGold()
    {
        if (selectedRim.costGold <= _settingsAssistant.Gold)
        {
            ManagerLocator.Get<ICreditsManager>().TakeCurrency("GOLD_CURRENCY_ITEM_ID", selectedRim.costGold);
            selectedCar.tuning.rimsID = selectedRim.id;
            CarManager.ins.SaveGarageCarTuning(selectedCar);
        }
        else
        {
            ManagerLocator.Get<IDialogManager>().Open<NotEnoughDialog>(param: "GOLD_CURRENCY_ITEM_ID");
        }
    }

    public override void BackButtonActions()
    {
        // Back closes every open dialog and opens GarageSelectCarDialog, rather than closing only
        // this one.
        _dialogManager.CloseAllDialogs();
        _dialogManager.Open<GarageSelectCarDialog>();
    }
}

/// <summary>
/// Serializable so the list of rims can be edited in the inspector; id is compared with the car's
/// tuning.rimsID.
/// </summary>
[Serializable]
public class RimsInfo
{
    public int id;
    public Sprite icon;
    public int costMoney;
    public int costGold;
}
