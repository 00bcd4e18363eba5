/*
 * Opened with a DecalData in param[0]. It freezes camera orbit, then either resumes editing the
 * matching decal already on the last spawned car or places a new one. Slider colour changes are
 * forwarded to NewDecalsManager. Back and remove leave editing mode and reopen DecalsDialog.
 */
using System.Linq;
using UnityEngine;

public class EditDecalDialog : BaseDialog
{

    public ColorSlidersPanel slidersPanel;

    protected override void OnOpen(params object[] param)
    {
        GarageCameraAnimations.ins.camOrbit.enabled = false;
        DecalData data = (DecalData)param[0];

        CarSettings car = CarManager.ins.lastSpawnedCar;

        // FirstOrDefault returns null when the car has no decal with this uID, and that picks the
        // new-decal branch.
        var lastDecal = car.decalTransforms.FirstOrDefault(f => f.data.uID.Equals(data.uID));

        if (lastDecal != null)
        {

            NewDecalsManager.ins.EditCurrentDecal(data.uID);

        } else
        {
            NewDecalsManager.ins.InstanceNewDecal(car, data, true);
        }


        slidersPanel.OnChangeColor += ChangeDecalColor;

        base.OnOpen(param);

    }

    public void ChangeDecalColor(Color color)
    {
        NewDecalsManager.ins.ChangeCurrentDecalColor(color);
    }

    public void MirrorDecal()
    {
      
    }

    public void InverseDecal()
    {

    }

    public void RemoveDecal()
    {
        NewDecalsManager.ins.RemoveCurrentDecal();
        // Removal happens first, so leaving editing mode and reopening the list both reflect the
        // removed decal.
        BackButtonActions();

    }

    public override void BackButtonActions()
    {
        NewDecalsManager.ins.ExitFromEditingDecal();
        Close();
        _dialogManager.Open<DecalsDialog>(false, null);
    }
}
