/*
 * Shows shop decals of one category as buttons and adds the chosen decal to the tuned car. Opening
 * the popup turns off the main camera and takes the decal side from the first open parameter.
 * Closing it turns the camera back on. Picking a decal appends decal data with a fresh GUID,
 * closes both the decals dialog and this one, then opens the edit dialog on the new entry.
 */
using System.Linq;
using UnityEngine;

public class AddNewDecalDialog : BasePopUpDialog
{
    [SerializeField]
    AddNewDecalButton _buttonPrefab;

    public DecalSide side;

    [SerializeField]
    private Transform content;

    override protected void OnOpen(params object[] param)
    {
        MainCameraController.ins.DisableCamera(this);
        side = (DecalSide)param[0];
        FillContent(DecalCategory.PINSTRIPES);
        base.OnOpen(param);
    }

    public override void OnDialogClose()
    {
        MainCameraController.ins.EnableCamera(this);
    }
    /// <summary>
    /// Casts the number to the category enum and refills the list.
    /// </summary>
    public void FillContent(int categoryNumber)
    {
        FillContent((DecalCategory)categoryNumber);
    }
    public void FillContent(DecalCategory category)
    {
        content.Clear();
        var list = ShopManager.ins.shopDecals.Where(w => w.category.Equals(category)).ToList();
        foreach (ShopDecal item in list)
        {
            var newItem = Instantiate(_buttonPrefab);
            newItem.transform.SetParent(content);
            newItem.transform.localScale = Vector3.one;
            newItem.SetData(item, this);
        }
    }

    internal void AddNewDecal(ShopDecal decal)
    {
        var list = ShopManager.ins.tunedCarData.tuning.decals;
        var uid = System.Guid.NewGuid().ToString();
        list.Add(new DecalData(uid, decal.data.spriteID, side));
        _dialogManager.Close<DecalsDialog>();
        Close();
        // The new entry is found again by its uid, which is new on each call.
        _dialogManager.Open<EditDecalDialog>(false,null,list.First(f=>f.uID.Equals(uid)));
    }
}
