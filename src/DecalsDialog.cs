/*
 * Lists the decals of ShopManager's tuned car, with an add button placed first. The side buttons
 * turn the garage camera and record which side a new decal goes on. Picking a decal closes this
 * dialog and opens EditDecalDialog with that decal. Back re-enables camera orbit and returns to
 * TuningDialog.
 */
using __FentaLix__;
using Lean.Localization;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DecalsDialog : BaseDialog
{
    public AddNewDecal buttonAddDecalPrefab;
    public DecalsDialogItem decalsDialogItemPrefab;
    public Transform content;
    public DecalSide side;

    public void Start()
    {

        // The dialog starts on the left side, so the camera and side match before anything is
        // added.
        Left();
        FillContent();
    }

    public   void FillContent()
    {
        content.Clear();
        var list = ShopManager.ins.tunedCarData.tuning.decals;

        // The add button is created before the empty-list check, so it appears even when the car
        // has no decals.
        var addButton = Instantiate(buttonAddDecalPrefab);
        addButton.decalsDialog = this;
        addButton.transform.SetParent(content);
        addButton.transform.localScale = Vector3.one;

        if (list == null || list.Count <= 0) return;

        foreach (var decal in list)
        {
            var newItem = Instantiate(decalsDialogItemPrefab);
            newItem.transform.SetParent(content);
            newItem.transform.localScale = Vector3.one;
            newItem.SetData(decal, this);
   
        }
    }

    internal void SelectAndEditDecal(DecalData decal)
    {
        var list = ShopManager.ins.tunedCarData.tuning.decals;
        Close();

        // First matches on uID and throws InvalidOperationException if no decal in the list has
        // it.
        _dialogManager.Open<EditDecalDialog>(false, null, list.First(f => f.uID.Equals(decal.uID)));
    }

    public void Left()
    {
        GarageCameraAnimations.ins.SetSide(DecalSide.LEFT);
        side = DecalSide.LEFT;
    }
    public void Right()
    {
        GarageCameraAnimations.ins.SetSide(DecalSide.RIGHT);
        side = DecalSide.RIGHT;
    }
    public void Top()
    {
        GarageCameraAnimations.ins.SetSide(DecalSide.TOP);
        side = DecalSide.TOP;
    }

    public void RemoveAllDecals()
    {
        Action action= RemoveAllDecalsAction;
        _dialogManager.Open<AreYouSureDialog>(false, null,
            LeanLocalization.GetTranslationText("sure_remove_all_decals"), action);
    }

    public void RemoveAllDecalsAction()
    {
        NewDecalsManager.ins.RemoveAllDecals(ShopManager.ins.tunedCarData.tuning.decals);
        // The list is rebuilt after removal, so only the add button remains.
        FillContent();

    }

    public void OpenAddDialog()
    {
        // The current side is passed on, so a new decal goes on the side the camera is showing.
        _dialogManager.Open<AddNewDecalDialog>(false, null, side);
    }

    public void SelectAndEditDecal()
    {
        Close();
        _dialogManager.Open<EditDecalDialog>(false, null);
    }

    public override void BackButtonActions() 
    {
        Close();
        GarageCameraAnimations.ins.EnableCameraOrbit();
        _dialogManager.Open<TuningDialog>(false, null);
    }

}
