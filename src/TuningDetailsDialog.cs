/*
 * Lets the player cycle optional car parts on the garage car, one part type at a time, as chosen
 * by currentState. Next and Previous edit ShopManager's tuned data in place and wrap each index
 * within the last spawned car's options. They then reapply tuning and set the car's handbrake.
 * Rims skip the ids in slabsRims when the car has blockSlabsRims set.
 */
using System.Linq;
using UnityEngine;

public class TuningDetailsDialog : BasePanelDialog
{
    [SerializeField] private GameObject _arrowButtonLeft;

    [SerializeField] private GameObject _arrowButtonRight;
    public TuningDetailStates currentState;
    [SerializeField] private GameObject detailContinentalKit;

    [SerializeField] private GameObject detailVisor;

    [SerializeField] private GameObject detailwheelArc;

    [SerializeField] private GameObject detailCooler;

    /// <summary>
    /// Rim ids that are skipped when the car has blockSlabsRims set; used by ChangeRimsPlus and
    /// ChangeRimsMinus.
    /// </summary>
    public int[] slabsRims;

    private void Start()
    {
        UpdateView();
    }

    /// <summary>
    /// Each detail button is shown only if the last spawned car has that part: a non-empty special
    /// tuning, visor or cooler array, or a back wheel arch object.
    /// </summary>
    public override void UpdateView()
    {
        detailContinentalKit.SetActive(CarManager.ins.lastSpawnedCar.specialTuning.Length > 0);
        detailVisor.SetActive(CarManager.ins.lastSpawnedCar.visors.Length > 0);
        detailCooler.SetActive(CarManager.ins.lastSpawnedCar.coolers.Length > 0);
        detailwheelArc.SetActive(CarManager.ins.lastSpawnedCar.backWheelArch != null);
    }

    public void ChangeState(TuningDetailStates state)
    {
        currentState = state;
        GarageCameraAnimations.ins.PlayDetailsTuningAnimation(currentState);
        UpdateView();
    }

    public void Next()
    {
        CarTuningData tun = ShopManager.ins.tunedCarData.tuning;
        CarSettings carSettings = CarManager.ins.lastSpawnedCar;

        switch (currentState)
        {
            // Index -1 means no part is fitted. Stepping past the last index, for example from 2
            // with 3 kits, returns to -1, so the cycle is -1, 0, 1, 2.
            case TuningDetailStates.CONTINENTAL_KITS:
                tun.specialTuning++;
                if (tun.specialTuning >= carSettings.specialTuning.Length)
                {
                    tun.specialTuning = -1;
                }

                break;

            case TuningDetailStates.COOLERS:
                tun.CoolerAir++;
                if (tun.CoolerAir >= carSettings.coolers.Length)
                {
                    tun.CoolerAir = -1;
                }

                break;

            case TuningDetailStates.VISORS:
                tun.Visor++;
                if (tun.Visor >= carSettings.visors.Length)
                {
                    tun.Visor = -1;
                }

                break;

            // Tyre types run from 0 up to and including GetTiresCount, with no -1 state. With a
            // count of 3, stepping from 3 returns to 0.
            case TuningDetailStates.TIRES:
                tun.TyreType++;
                if (tun.TyreType > ShopManager.ins.GetTiresCount())
                {
                    tun.TyreType = 0;
                }

                break;

            case TuningDetailStates.RIMS:
                ChangeRimsPlus(tun);
                break;
            case TuningDetailStates.WHEEL_ARCH:
                tun.wheelArch = !tun.wheelArch;
                break;

            case TuningDetailStates.CURB_FEELERS:
                tun.curbFeelers = !tun.curbFeelers;

                break;
        }
        // Edits to the shared tuning data show on the car only after this call. The handbrake is
        // then engaged on the car's controller.
        CarManager.ins.ApplyTuningDataToCurrentCar();
        BaseCarController bc = CarManager.ins.lastSpawnedCar.GetComponent<BaseCarController>();
        bc.Handbrake(true);
    }

    public void Previous()
    {
        CarTuningData tun = ShopManager.ins.tunedCarData.tuning;
        CarSettings carSettings = CarManager.ins.lastSpawnedCar;

        switch (currentState)
        {
            case TuningDetailStates.CONTINENTAL_KITS:
                tun.specialTuning--;
                // Going below -1 wraps to the last part.
                if (tun.specialTuning < -1)
                {
                    tun.specialTuning = carSettings.specialTuning.Length - 1;
                }

                break;

            case TuningDetailStates.COOLERS:
                tun.CoolerAir--;
                if (tun.CoolerAir < -1)
                {
                    tun.CoolerAir = carSettings.coolers.Length - 1;
                }

                break;

            case TuningDetailStates.VISORS:
                tun.Visor--;
                if (tun.Visor < -1)
                {
                    tun.Visor = carSettings.visors.Length - 1;
                }

                break;


            // Mirrors Next: going below 0 wraps to GetTiresCount, the top of the inclusive range.
            case TuningDetailStates.TIRES:
                tun.TyreType--;
                if (tun.TyreType < 0)
                {
                    tun.TyreType = ShopManager.ins.GetTiresCount();
                }

                break;

            case TuningDetailStates.RIMS:
                ChangeRimsMinus(tun);
                break;
            case TuningDetailStates.WHEEL_ARCH:
                tun.wheelArch = !tun.wheelArch;
                break;

            case TuningDetailStates.CURB_FEELERS:
                tun.curbFeelers = !tun.curbFeelers;

                break;
        }

        CarManager.ins.ApplyTuningDataToCurrentCar();
        // Unlike Next, Previous also reloads the car's paint after applying tuning.
        PaintManager.ins.ReloadCurrentCar(CarManager.ins.lastSpawnedCar);
        BaseCarController bc = CarManager.ins.lastSpawnedCar.GetComponent<BaseCarController>();
        bc.Handbrake(true);
    }

    public void ChangeRimsPlus(CarTuningData tun)
    {
        // Rim ids run from 0 to GetRimsCount inclusive; going past the top wraps to 0.
        tun.rimsID++;
        if (tun.rimsID > ShopManager.ins.GetRimsCount())
        {
            tun.rimsID = 0;
        }

        if (CarManager.ins.lastSpawnedCar.blockSlabsRims)
        {
            // With blocked rims, the top of the range shrinks by the number of blocked ids. With
            // 20 rims and 3 blocked, any id above 17 wraps to 0.
            if (tun.rimsID > ShopManager.ins.GetRimsCount() - slabsRims.Length)
            {
                tun.rimsID = 0;
            }

            // FirstOrDefault yields 0 when no entry matches, so only a match with a non-zero id
            // counts as blocked.
            int rim = slabsRims.FirstOrDefault(f => f == tun.rimsID);

            if (rim != 0)
            {
                // A blocked rim steps on, and keeps stepping until it lands on a rim that isn't
                // blocked.
                ChangeRimsPlus(tun);
            }
        }
    }


    public void ChangeRimsMinus(CarTuningData tun)
    {
        // Going below 0 wraps to GetRimsCount. Unlike ChangeRimsPlus, the range is not shortened
        // by the blocked count, and a blocked id steps down again recursively.
        tun.rimsID--;
        if (tun.rimsID < 0)
        {
            tun.rimsID = ShopManager.ins.GetRimsCount();
        }

        if (CarManager.ins.lastSpawnedCar.blockSlabsRims)
        {
            int rim = slabsRims.FirstOrDefault(f => f == tun.rimsID);

            if (rim != 0)
            {
                ChangeRimsMinus(tun);
            }
        }
    }



    #region Overrided METHODS

    /// <summary>
    /// Returns to the tuning menu without reverting, so edits stay in ShopManager's tuned data.
    /// </summary>
    public override void BackButtonActions()
    {
        Close();
        _dialogManager.Open<TuningDialog>(false);
    }

    #endregion
}
