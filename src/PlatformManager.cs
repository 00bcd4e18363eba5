/*
 * Singleton that copies locally stored game balance, shop car and exclusive data into their
 * managers at Start, then refreshes them from the server in a fixed chain.
 * CheckGameVersionAndLoadData runs balance, then shop cars, then exclusive data, then autosync,
 * each step started from the previous step's callback. GetCurrentGameVersionCode calls its
 * callback only when the server's version string equals Application.version, and otherwise opens
 * OldVersionDialog. LoadShopCars reads the loader created in LoadExistData, so Start must have run
 * first.
 */
using UnityEngine;
using Lean.Localization;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Advertisements;
using SmartLocalization;

public class PlatformManager : MonoBehaviour {
    /// <summary>
    /// Set by the first instance to run Awake; later instances destroy this component.
    /// </summary>
    public static PlatformManager ins;

    public const string APP_NAME = "lowriderscomeback";

    public bool testMode;

    private GameEventsManager gameEventsManager;
    private CarManager carManager;
    private ExclusiveManager exclusiveManager;

    private DataFilesLoader<List<ShopCarData>> shopCarsLoader;
    private DataFilesLoader<GameBalance> balanceLoader;

    private void Awake() {

        if (ins == null) {
            ins = this;
        } else {
            // Destroy(this) removes only this component, and Awake continues, so the duplicate
            // still looks up the managers below.
            Destroy(this);
        }

        gameEventsManager = FindObjectOfType<GameEventsManager>();
        carManager = FindObjectOfType<CarManager>();
    }

    public void Start() {

        LoadExistData();

    }

    public void GetCurrentGameVersionCode(Action succes) {
        var versionRequest = new PhpRequest<string>(new PhpClient(), "CurrentGameVersion", string.Empty);
        versionRequest.Execute();
        versionRequest.WhenSuccess += (data) => {
            // Trimmed before an exact string comparison, so a trailing newline is ignored, but
            // "1.0" and "1.0.0" count as different versions.
            string versionAtServer = versionRequest.SucessResponseData.Content.Trim();

            Debug.Log("ApplicationVersion : " + Application.version + " request version  : " + versionAtServer);

            if (Application.version == versionAtServer) {
                succes?.Invoke();
            } else {
                ManagerLocator.Get<IDialogManager>().Open<OldVersionDialog>(false, null, versionAtServer);
            }
        };
    }
    public void CheckGameVersionAndLoadData() {
        LoadGameBalance(() => {
            LoadShopCars(() => {
                ExclusiveManager.ins.GetExclusiveFromDB(() => {
                    SyncManager.ins.Autosync();
                });
            });
        });
    }
    public void LoadExistData() {

        // Each loader's Data is null-checked below before it replaces a manager's current value,
        // so a null result keeps what the manager already has.
        shopCarsLoader = new DataFilesLoader<List<ShopCarData>>("ShopCarsV3", createNewIfNotExist: true);
        balanceLoader = new DataFilesLoader<GameBalance>("GameBalanceV3", createNewIfNotExist: true);
        var exclusiveDataLoader = new DataFilesLoader<ExclusiveData>("Exclusive3", createNewIfNotExist: true);

        if (balanceLoader.Data != null) {
            gameEventsManager.Gamebalance = balanceLoader.Data;
        }

        if (shopCarsLoader.Data != null) {
            carManager.shopCars = shopCarsLoader.Data;
        }

        Debug.Log("Exclusive data : " + exclusiveDataLoader.Data);

        // exclusiveManager is only taken from ExclusiveManager.ins here, because Awake does not
        // assign it.
        if (exclusiveManager == null) {
            exclusiveManager = ExclusiveManager.ins;
        }

        if (exclusiveDataLoader.Data != null) {
            exclusiveManager.data = exclusiveDataLoader.Data;
        }
    }
    public void SyncLastHopping(Action callbackSucces = null) {
        // Does nothing, and never calls callbackSucces, when no last hopping is stored or its
        // CarID is null or empty.
        if (AssistantLocator.Get<ISettingsAssistant>().LastHopping != null && !string.IsNullOrEmpty(AssistantLocator.Get<ISettingsAssistant>().LastHopping.CarID)) {
            var request = new PhpRequest<CarData>(new PhpClient(), "SetLastHopping").WithTokenAndNickname();
            request.AddBytesData(new NewtonSoftSerializer().Serialize(AssistantLocator.Get<ISettingsAssistant>().LastHopping));
            request.Execute();
            request.WhenSuccess += (CarData data) => {
                callbackSucces?.Invoke();
            };
        }

    }

    public void LoadGameBalance(Action callbackSucces = null) {
        gameEventsManager.FetchGameBalanceFromServer(() => {
            callbackSucces?.Invoke();
        });
    }

    public void LoadShopCars(Action callbackSucces = null) {
        var existList = shopCarsLoader.Data;

        // Cached cars are applied only when the list is non-empty; GetShopCarsFromDB is then
        // always called and receives the callback.
        if (existList != null && existList.Count > 0) {
            carManager.shopCars = existList;
        }
        carManager.GetShopCarsFromDB(callbackSucces);
    }

}
