/*
 * Manages the cars in the shop and the player's garage: it loads and pushes the shop list through
 * PHP requests, spawns cars from prefabs under "Cars/<carID>" in Resources, and applies each car's
 * tuning, paint and decals to the spawned object. Shop browsing moves shopCarsCounter through
 * shopCars. Garage browsing moves the settings assistant's CurrentSlectedCarNumber through
 * GarageCars. Each spawn goes through SpawnCar or SpawnCurrentCarOnLocation, which replace
 * lastSpawnedCar and then call LoadAndApplyCarData, so currentCarData and ShopManager's
 * tunedCarData follow the last shown car. Purchases take currency for the shop entry at
 * shopCarsCounter but add currentCarData to the garage, so the shop car must be spawned first. The
 * serializable types at the end carry the shop, tuning, paint and decal data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EVP;
using System.Runtime.Serialization;
using Lean.Localization;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Scene-persistent singleton reached through ins; most spawn and purchase paths also call the
/// ShopManager, PaintManager, NewDecalsManager and UIManager singletons.
/// </summary>
public class CarManager : MonoBehaviour {
	/// <summary>
	/// Exchange rate used by ChangeMoneyCostWithGoldCourse: one gold equals this many money units.
	/// </summary>
	[Tooltip("1 Gold For this countMoney")]
	public int goldCourse=25;
	/// <summary>
	/// Editor value copied onto every shop car by SetupCurrentDiscount; read as a percentage by
	/// ShopCalculator.DiscountCost.
	/// </summary>
	public int currentDiscount;
	public static CarManager ins;
	public CarSettings lastSpawnedCar;
	public CarSettings lastSpawnedBot;

	public List<ShopCarData> shopCars;
	/// <summary>
	/// Index into shopCars of the car shown in the shop; the purchase methods and
	/// GetCurrentCarShopData read it without a bounds check.
	/// </summary>
	public int shopCarsCounter;
	/// <summary>
	/// Set by LoadAndApplyCarData unless it runs in tuning mode; this is the object a purchase adds
	/// to the garage.
	/// </summary>
	public CarData currentCarData;
	private ISettingsAssistant _settingAssistant;
	private IDialogManager _dialogManager;
	public Action OnCarChanged;
	public BaseCarController PlayerCarController;
	public BaseCarController OpponentCarController;
	void Awake ()
	{
		// The first instance survives scene loads, and any later copy destroys itself, so ins
		// always points to the first one.
		if(ins==null)
		{
			ins=this;
			DontDestroyOnLoad(gameObject);
		}
		else
			Destroy(gameObject);
		
	}
	/// <summary>
	/// Fetches the shop list from the "GetCarShop" request and passes it to the "ShopCarsV3" data
	/// loader. shopCars is replaced, and the callback runs, only when the loader then holds a
	/// non-empty list; on error, nothing happens.
	/// </summary>
	public void GetShopCarsFromDB(Action callbackSucces = null)
	{
		var dataLoader = new DataFilesLoader<List<ShopCarData>> ("ShopCarsV3", true);
		var phpRequest = new PhpRequest<List<ShopCarData>> (new PhpClient(), "GetCarShop");
		phpRequest.serializer = EnumJsonSerializer.NEWTONSOFT;
		Debug.Log ("Execute");
		phpRequest.Execute ();
		phpRequest.WhenSuccess += data =>
		{
			dataLoader.UpdateData (data);
			if (dataLoader.Data != null && dataLoader.Data.Count > 0) {
				shopCars.Clear ();
				shopCars = dataLoader.Data;
				if (callbackSucces != null) {
					callbackSucces ();
				}
			}
		};
		phpRequest.WhenError += () =>
		{
		};
	}

	[ContextMenu("GetShopCarsFromDB")]
	public void GetAllShopCars()
	{
		GetShopCarsFromDB(() => { });
	}

	[ContextMenu("SetupDiscount")]
	public void SetupCurrentDiscount()
	{
		// Overwrites each car's own discount, so any per-car value is lost.
		foreach (var car in shopCars)
		{
			car.discount = currentDiscount;
		}
	}
	
	
	[ContextMenu("PushShopCarsToDB")]
	public void PushShopCarsToDB()
	{
		var phpRequest = new PhpRequest<List<ShopCarData>> (new PhpClient(), "PushCarShop");
		phpRequest.AddBytesData (new NewtonSoftSerializer ().Serialize (shopCars));
		phpRequest.Execute ();
		phpRequest.WhenSuccess += data =>
		{
			Debug.Log (data);
		};
		phpRequest.WhenError += () =>
		{
			Debug.Log ("error");
			
		};
	}
	
	[ContextMenu("SortCarsByCost")]
	public void SortCarsByCost()
	{
		// Both sorts build a new list rather than sorting in place; OrderBy is stable, so cars
		// with equal keys keep their relative order.
		shopCars = shopCars.OrderBy(o => o.GoldCost).ToList();
	}

	[ContextMenu("SortCarsByUnlockLevels")]
	public void SortCarsByUnlockLevels()
	{
		shopCars = shopCars.OrderBy(o => o.UnlockLevel).ToList();
	}

	[ContextMenu("ChangeMoneyCostWithGoldCourse")]
	public void ChangeMoneyCostWithGoldCourse()
	{
		foreach(var carInShop in shopCars)
		{
			// Recomputes the money price from the gold price, e.g. goldCost 40 with goldCourse 25
			// gives moneyCost 1000.
			carInShop.moneyCost = carInShop.goldCost * goldCourse;
		}
	}


	/// <summary>
	/// Only the most recent bot is tracked, so a bot spawned earlier and then replaced in
	/// lastSpawnedBot is not destroyed here.
	/// </summary>
	public void DestroyLastSpawnedCars()
	{
		if(lastSpawnedBot != null)
		{
			Destroy(lastSpawnedBot.gameObject);
		}
		if(lastSpawnedCar != null)
		{
			Destroy(lastSpawnedCar.gameObject);
		}
	}

	public void Start()
	{
		// The garage methods go through _settingAssistant, so they depend on Start having run
		// first.
		_settingAssistant = AssistantLocator.Get<ISettingsAssistant>();
		_dialogManager = ManagerLocator.Get<IDialogManager>();
	}

	/// <summary>
	/// Reads the list, edits the matching entry and assigns the list back so the setter runs.
	/// Single throws unless exactly one garage car has this GarageID.
	/// </summary>
	public void SaveGarageCarTuning(CarData carData)
	{
		var garageCars = GarageCars;
		garageCars.Single(f => f.GarageID.Equals(carData.GarageID)).tuning = carData.tuning;
		GarageCars = garageCars;
	}

	public CarData GetCarByGarageId(string GarageID)
	{
		var garageCars = GarageCars;
		// Returns null when no garage car matches.
		return garageCars.FirstOrDefault(f => f.GarageID.Equals(GarageID));
	}
	
	
	public List<CarData> GarageCars
	{
		get { return _settingAssistant.GarageCars;}
		set { _settingAssistant.GarageCars = value;}
	}
	
	public ShopCarData GetCurrentCarShopData()
	{
		return shopCars[shopCarsCounter];
	}

	/// <summary>
	/// Hides every special-tuning object and then shows the one at the stored index; -1 means none.
	/// With 3 objects, index 2 shows the third one and index 3 leaves all hidden. SetupVisor and
	/// SetupCooler follow the same pattern with their own arrays.
	/// </summary>
	public void SetupSpecialTuning(CarData data, CarSettings carSettings)
	{
		var carSpecialTuning = data.tuning.specialTuning;
		if (carSettings.specialTuning != null && carSettings.specialTuning.Length>0) {
			foreach (var r in carSettings.specialTuning) {
				r.gameObject.SetActive(false);
			}
		}

		if (carSpecialTuning == -1) {
			return;
		}

		if (carSettings.specialTuning != null && carSettings.specialTuning.Length >  carSpecialTuning) {
			carSettings.specialTuning[carSpecialTuning].gameObject.SetActive(true);
		}
	}

	public void ApplyTuningDataToCurrentCar()
	{
		// Re-applies ShopManager's tunedCarData in tuning mode, which leaves currentCarData
		// unchanged and sets the handbrake.
		LoadAndApplyCarData(ShopManager.ins.tunedCarData, true);
	}

	public void SetupVisor(CarData data, CarSettings carSettings)
	{
		var visorTuning = data.tuning.Visor;
		if (carSettings.visors != null && carSettings.visors.Length>0) {
			foreach (var r in carSettings.visors) {
				r.gameObject.SetActive(false);
			}
		}
		if (visorTuning == -1) {
			return;
		}
		if (carSettings.visors != null && carSettings.visors.Length >  visorTuning) {
			carSettings.visors[visorTuning].gameObject.SetActive(true);
		}
	}
	
	public void SetupCooler(CarData data, CarSettings carSettings)
	{
		var coolerTuning = data.tuning.CoolerAir;
		if (carSettings.coolers != null && carSettings.coolers.Length>0) {
			foreach (var r in carSettings.coolers) {
				r.gameObject.SetActive(false); 
			}
		}
		if (coolerTuning == -1) {
			return;
		}
		if (carSettings.coolers != null && carSettings.coolers.Length >  coolerTuning) {
			carSettings.coolers[coolerTuning].gameObject.SetActive(true);  
		}
	}

	public void SetupWheelArch(CarData data, CarSettings carSettings)
	{
		// Unlike the index-based setups, this and SetupCurbFeelers return early on a null car or
		// tuning, and they toggle a single object by a bool.
		if (data == null || data.tuning == null) {
			return;
		}
		if (carSettings.backWheelArch != null) {
			carSettings.backWheelArch.gameObject.SetActive (data.tuning.wheelArch);
		}
	}

	public void SetupCurbFeelers(CarData data, CarSettings carSettings)
	{
		if (data == null || data.tuning == null) {
			return;
		}
		if (carSettings.curbFeelers != null) {
			carSettings.curbFeelers.SetActive (data.tuning.curbFeelers);
		}
	}

	public void OpenShopCarByID(string carID)
	{
		// Starts at -1 and increments before each comparison, so the counter equals the matched
		// car's index. With no match, it ends at Count-1 and no car is spawned.
		shopCarsCounter = -1;
		foreach (var shopCar in shopCars) {
			shopCarsCounter ++;
			if (shopCar.carID == carID) {

				SpawnCar(Vector3.zero, shopCars[shopCarsCounter].carID);
				UIManager.ins.Changed();
				break;
			}
		}
	}

	public void NextCar()
	{
		// Wraps forward; with 5 cars, index 4 becomes 0.
		shopCarsCounter ++;
		if(shopCarsCounter >= shopCars.Count)
		{
			shopCarsCounter = 0;
		}
		
		SpawnCar(Vector3.zero, shopCars[shopCarsCounter].carID);
		UIManager.ins.Changed();
	}

	public void PreviousCar()
	{
		// Wraps backward; with 5 cars, index 0 becomes 4.
		shopCarsCounter --;
		if(shopCarsCounter < 0)
		{
			shopCarsCounter = shopCars.Count-1;
		}

		SpawnCar(Vector3.zero, shopCars[shopCarsCounter].carID);
		UIManager.ins.Changed();
	}

	public void SpawnCarshopCar(int index = 0)
	{
		// An index out of range wraps: a negative index gives the last car, and one at or past
		// Count gives the first.
		shopCarsCounter = index;
		if(shopCarsCounter < 0)
		{
			shopCarsCounter = shopCars.Count-1;
		}
		else if(shopCarsCounter >= shopCars.Count)
		{
			shopCarsCounter = 0;
		}

		SpawnCar(Vector3.zero, shopCars[shopCarsCounter].carID);
		UIManager.ins.Changed();
	}

	/// <summary>
	/// Instantiates a rival car at the given pose and dresses it from botCarData. The controller is
	/// stored in OpponentCarController and flagged as a bot. It does not touch lastSpawnedCar or
	/// currentCarData.
	/// </summary>
	public GameObject SpawnBot(CarData botCarData, Vector3 pos, Quaternion carRotation)
	{
		GameObject tempCar = Resources.Load(string.Format("Cars/{0}", botCarData.carID)) as GameObject;
		GameObject newCar;
		newCar = Instantiate(tempCar) as GameObject;
		lastSpawnedBot = newCar.GetComponent<CarSettings>();
		lastSpawnedBot.transform.position = pos;
		lastSpawnedBot.transform.rotation = carRotation;
		newCar.name = newCar.name + " Bot";
		Resources.UnloadUnusedAssets();
		
		lastSpawnedBot.ChangeAllRims(botCarData.tuning.rimsID);
		lastSpawnedBot.ChangeAllTires(botCarData.tuning.TyreType);
		
		SetupSpecialTuning(botCarData, lastSpawnedBot);
		SetupVisor(botCarData, lastSpawnedBot);
		SetupWheelArch (botCarData, lastSpawnedBot);
		SetupCurbFeelers(botCarData, lastSpawnedBot);
		SetupCooler(botCarData, lastSpawnedBot);
		
		PaintManager.ins.LoadCar(lastSpawnedBot, botCarData, false);
		
		NewDecalsManager.ins.SpawnAllDecalsToCar(lastSpawnedBot, botCarData, true);

		OpponentCarController = lastSpawnedBot.GetComponent<BaseCarController> ();
		OpponentCarController.isBot = true;


		return newCar;
	}



	/// <summary>
	/// Same as SpawnBot, except the controller is also flagged isOnlineOpponent.
	/// </summary>
	public GameObject SpawnOpponent(CarData botCarData, Vector3 pos, Quaternion carRotation)
	{
		GameObject tempCar = Resources.Load(string.Format("Cars/{0}", botCarData.carID)) as GameObject;
		GameObject newCar;
		newCar = Instantiate(tempCar) as GameObject;
		lastSpawnedBot = newCar.GetComponent<CarSettings>();
		lastSpawnedBot.transform.position = pos;
		lastSpawnedBot.transform.rotation = carRotation;
		newCar.name = newCar.name + " Bot";
		Resources.UnloadUnusedAssets();
		
		lastSpawnedBot.ChangeAllRims(botCarData.tuning.rimsID);
		lastSpawnedBot.ChangeAllTires(botCarData.tuning.TyreType);
		
		SetupSpecialTuning(botCarData, lastSpawnedBot);
		SetupVisor(botCarData, lastSpawnedBot);
		SetupWheelArch (botCarData, lastSpawnedBot);
		SetupCurbFeelers(botCarData, lastSpawnedBot);
		SetupCooler(botCarData, lastSpawnedBot);
		
		PaintManager.ins.LoadCar(lastSpawnedBot, botCarData, false);
		
		NewDecalsManager.ins.SpawnAllDecalsToCar(lastSpawnedBot, botCarData, true);
		
		OpponentCarController = lastSpawnedBot.GetComponent<BaseCarController> ();
		OpponentCarController.isBot = true;
		OpponentCarController.isOnlineOpponent = true;
		return newCar;
	}







	/// <summary>
	/// Stores the advanced index in the settings assistant so the selection persists. The spawned
	/// car gets its garage data and the handbrake on.
	/// </summary>
	public void NextCarGarage()
	{
		var tempCars = GarageCars;
		if (tempCars.Count <= 0) {
			return;
		}
		_settingAssistant.CurrentSlectedCarNumber ++;
		if(_settingAssistant.CurrentSlectedCarNumber >= tempCars.Count)
		{
			_settingAssistant.CurrentSlectedCarNumber = 0;
		}
		SpawnCar(Vector3.zero, tempCars[_settingAssistant.CurrentSlectedCarNumber].carID, tempCars[_settingAssistant.CurrentSlectedCarNumber]);
		if(lastSpawnedCar != null)
		{
			lastSpawnedCar.GetComponent<BaseCarController>().Handbrake(true);
		}

		UIManager.ins.Changed();
	}

	internal void SpawnLastGarageCar()
	{
		var tempCars = GarageCars;
		// An empty garage returns early, as in NextCarGarage.
		if (tempCars.Count > 0) {
			// Selects the newest garage entry, which is the one BuyCarAndChangeId most recently
			// appended.
			_settingAssistant.CurrentSlectedCarNumber = tempCars.Count - 1;
		} else {
			return;
		}

		SpawnCar(Vector3.zero, tempCars[_settingAssistant.CurrentSlectedCarNumber].carID, tempCars[_settingAssistant.CurrentSlectedCarNumber]);
		if(lastSpawnedCar != null)
		{
			lastSpawnedCar.GetComponent<BaseCarController>().Handbrake(true);
		}
		UIManager.ins.Changed();
	}

	public void SpawnCurrentCarGarage()
	{
		SpawnCurrentCarGarage (Vector3.zero);
	}
	/// <summary>
	/// An index at or past the end falls back to 0, e.g. after the garage list shrank.
	/// </summary>
	public void SpawnCurrentCarGarage(Vector3 pos)
	{
		var tempCars = GarageCars;
		_settingAssistant.CurrentSlectedCarNumber = this._settingAssistant.CurrentSlectedCarNumber;
		
		if (_settingAssistant.CurrentSlectedCarNumber >= tempCars.Count) {
			_settingAssistant.CurrentSlectedCarNumber = 0;
		}
		
		SpawnCar (pos, tempCars [_settingAssistant.CurrentSlectedCarNumber].carID,
				tempCars [_settingAssistant.CurrentSlectedCarNumber]);
		if(lastSpawnedCar != null)
		{
			lastSpawnedCar.GetComponent<BaseCarController>().Handbrake(true);
		}
		UIManager.ins.Changed ();
	}

	public void PreviousCarGarage()
	{
		var tempCars = GarageCars;
		// An empty garage returns early, as in NextCarGarage.
		if (tempCars.Count <= 0) {
			return;
		}
		_settingAssistant.CurrentSlectedCarNumber --;
		if(_settingAssistant.CurrentSlectedCarNumber < 0)
		{
			_settingAssistant.CurrentSlectedCarNumber = tempCars.Count-1;
		}
		SpawnCar(Vector3.zero, tempCars[_settingAssistant.CurrentSlectedCarNumber].carID, tempCars[_settingAssistant.CurrentSlectedCarNumber]);
		if(lastSpawnedCar != null)
		{
			lastSpawnedCar.GetComponent<BaseCarController>().Handbrake(true);
		}
		UIManager.ins.Changed ();
	}

	/// <summary>
	/// Returns the stored garage entry itself, not ShopManager's tuned copy.
	/// </summary>
	public CarData GetOriginalCurrentCarData()
	{
		return GarageCars[_settingAssistant.CurrentSlectedCarNumber];
	}

	public void BuyCarAndChangeId(CarData purchasedCar)
	{
		var garageCars = GarageCars;
		// Gives each purchase a unique id of the form "<carID>_<new Guid>", so two copies of the
		// same model stay separate in the garage.
		string garageId = String.Format ("{0}_{1}", purchasedCar.carID, Guid.NewGuid ());
		purchasedCar.GarageID = garageId;
		garageCars.Add(purchasedCar);
		// Assigning the list back through the assistant is what saves the new car.
		_settingAssistant.GarageCars = garageCars;
	}


	public void BuySelectedCarForMoney()
	{
		// The price comes from the shop entry at shopCarsCounter, but the car added is
		// currentCarData. The two match only if that shop car was the last one spawned with
		// SpawnCar's default data.
		if(_settingAssistant.Money >= shopCars[shopCarsCounter].moneyCost)
		{
			ManagerLocator.Get<ICreditsManager> ().TakeCurrency ("MONEY_CURRENCY_ITEM_ID", shopCars [shopCarsCounter].moneyCost);

			BuyCarAndChangeId(currentCarData);
			
			_dialogManager.CloseAllDialogs ();
			// Closes dialogs, navigates to the garage with SelectLastCar, opens the selection and
			// confirmation dialogs, then triggers an autosync.
			ManagerLocator.Get<INavigationManager>().To("Garage").WithParam("SelectLastCar", true).Go();
			_dialogManager.Open<GarageSelectCarDialog> ();
			_dialogManager.Open<MessageDialog> (false, null, LeanLocalization.GetTranslationText ("Purchase Completed"));
			SyncManager.ins.Autosync();
		}
		else
		{
			_dialogManager.Open<NotEnoughDialog>(false, null, "MONEY_CURRENCY_ITEM_ID");
		}
		
	}

	public int GetCostWithDiscount(ShopCarData data)
	{
		// Gold purchases pay the discounted gold cost; money purchases pay moneyCost unchanged.
		return ShopCalculator.DiscountCost(data.discount, data.goldCost);
	}

	/// <summary>
	/// Spawns the car to set currentCarData, adds it to the garage, then advances the garage
	/// selection, which spawns that garage car. For ids not in the shop list, any exception is
	/// swallowed and the callback is not invoked.
	/// </summary>
	public void GiveCarById(string carID, Action succes = null)
	{
		var getCarData = shopCars.FirstOrDefault (f => f.carID.Equals (carID));

		if (getCarData != null) {
			SpawnCar(Vector3.zero, getCarData.carID);
			BuyCarAndChangeId(currentCarData);
			ins.NextCarGarage();
			if (succes != null) {
				succes ();
			}
		} else {
			try {
				SpawnCar(Vector3.zero, carID);
				BuyCarAndChangeId(currentCarData);
				ins.NextCarGarage();
				if (succes != null) {
					succes ();
				}
			} catch {
				
			}
		}
	}
	
	
	
	public void BuySelectedCarForGold()
	{
		if(_settingAssistant.Gold >= GetCostWithDiscount(shopCars[shopCarsCounter]))
		{
			ManagerLocator.Get<ICreditsManager> ().TakeCurrency ("GOLD_CURRENCY_ITEM_ID", GetCostWithDiscount(shopCars [shopCarsCounter]));
			
			BuyCarAndChangeId(currentCarData);
			
			_dialogManager.CloseAllDialogs ();
			ManagerLocator.Get<INavigationManager>().To("Garage").WithParam("SelectLastCar", true).Go();
			_dialogManager.Open<GarageSelectCarDialog> ();
			_dialogManager.Open<MessageDialog> (false, null, LeanLocalization.GetTranslationText ("Purchase Completed"));
			SyncManager.ins.Autosync();
		}
		else
		{
			_dialogManager.Open<NotEnoughDialog>(false, null, "GOLD_CURRENCY_ITEM_ID");
		}
		
	}
	
	/// <summary>
	/// Spawns the car from currentCarData at a given pose. It disables player input only when
	/// blockControll is set and turns the wheels only when rotateWheels is set. PlayerCarController
	/// is then assigned.
	/// </summary>
	public void SpawnCurrentCarOnLocation(Vector3 spawnPos, Quaternion carRotation, bool blockControll = false, bool rotateWheels = false)
	{
		// Subscribers run before the old car is destroyed, so lastSpawnedCar still refers to it
		// during the callback.
		if (OnCarChanged != null) {
			OnCarChanged();
		}
		
		if(lastSpawnedCar != null)
		{
			Destroy(lastSpawnedCar.gameObject);
		}
		GameObject tempCar = Resources.Load(string.Format("Cars/{0}", currentCarData.carID)) as GameObject;
		GameObject newCar;
		newCar = Instantiate(tempCar) as GameObject;
		lastSpawnedCar = newCar.GetComponent<CarSettings>();
		lastSpawnedCar.GetComponent<VehicleStandardInput>().enabled = !blockControll;
		if(rotateWheels)
		{
			lastSpawnedCar.GetComponent<VehicleController>().steerInput = 0.8f;
		}
		lastSpawnedCar.transform.position = spawnPos;
		lastSpawnedCar.transform.rotation = carRotation;
		
		LoadAndApplyCarData(currentCarData);
		
		PlayerCarController = lastSpawnedCar.GetComponent<BaseCarController>();
		
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Shows a car for display: input is disabled, the wheels are turned to 0.8 steer and the
	/// engine is off. Without data, the prefab's own CarSettings.carData is applied.
	/// </summary>
	public void SpawnCar(Vector3 spawnPos, string carID, CarData data = null)
	{
		if (OnCarChanged != null) {
			OnCarChanged();
		}
		
		if(lastSpawnedCar != null)
		{
			Destroy(lastSpawnedCar.gameObject);
		}

		
		
		GameObject tempCar = Resources.Load(string.Format("Cars/{0}", carID)) as GameObject;
		GameObject newCar;
		newCar = Instantiate(tempCar) as GameObject;
		
		// lastSpawnedCar must be assigned before LoadAndApplyCarData, which dresses whatever it
		// refers to.
		lastSpawnedCar = newCar.GetComponent<CarSettings>();
		lastSpawnedCar.GetComponent<VehicleStandardInput>().enabled = false;
		
		lastSpawnedCar.GetComponent<VehicleController>().steerInput = 0.8f;
		
		lastSpawnedCar.transform.position = spawnPos;
		if (data == null)
		{
			LoadAndApplyCarData (lastSpawnedCar.GetComponent<CarSettings>().carData);
		}
		else
		{
			LoadAndApplyCarData (data);
		}
		
		lastSpawnedCar.GetComponent<BaseCarController>().ActiveCarEngine(false);
		
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Applies rims, tyres, decals, body parts and paint to lastSpawnedCar. Unless tuning is true,
	/// it also makes data the currentCarData. Each call also refreshes ShopManager's tunedCarData
	/// from data.
	/// </summary>
	public void LoadAndApplyCarData(CarData data, bool tuning = false)
	{
		if (!tuning) {
			currentCarData = data;
		}
		ShopManager.ins.tunedCarData = CloneCarData (data);
		lastSpawnedCar.ChangeAllRims(data.tuning.rimsID);
		lastSpawnedCar.ChangeAllTires(data.tuning.TyreType);
		NewDecalsManager.ins.SpawnAllDecalsToCar(lastSpawnedCar, data, false);
		SetupSpecialTuning(data, lastSpawnedCar);
		SetupVisor(data, lastSpawnedCar);
		SetupWheelArch(data, lastSpawnedCar);
		SetupCurbFeelers(data, lastSpawnedCar);
		SetupCooler(data, lastSpawnedCar);
		PaintManager.ins.LoadCar(lastSpawnedCar, data, true);
		if (tuning) {
			
			var controller = ins.lastSpawnedCar.GetComponent<BaseCarController>();
			controller.Handbrake (true);
			
		}
	}

	/// <summary>
	/// Sets the assistant's TuningCopy to data and returns whatever that property then yields.
	/// </summary>
	public CarData CloneCarData(CarData data)
	{
		AssistantLocator.Get<ISettingsAssistant>().TuningCopy = data;
		return AssistantLocator.Get<ISettingsAssistant>().TuningCopy;
	}
	
}

[Serializable]
public class ShopCarData : ISerializable
{
	public string carID;
	
	public string name;
	public ObscuredInt moneyCost;
	public ObscuredInt goldCost;
	public ObscuredInt discount;
	public ObscuredInt unlockLevel;
	public ObscuredInt goldForUnlockNow;

	public int Discount
	{
		get { return discount;}
	}

	public int GoldCost
	{
		get { return goldCost;}
	}

	public int MoneyCost
	{
		get { return moneyCost;}
	}

	public int UnlockLevel
	{
		get { return unlockLevel;}
	}

	public ShopCarData()
	{
		
	}
	/// <summary>
	/// Deserialization constructor: reads plain ints under the same keys GetObjectData writes and
	/// converts them back to ObscuredInt. Renaming a key on one side breaks the other.
	/// </summary>
	private ShopCarData(SerializationInfo info, StreamingContext context)
	{
		name = (string)info.GetValue("name", typeof(string));
		carID = (string)info.GetValue("carID", typeof(string));
		moneyCost = (int)info.GetValue("moneyCost", typeof(int));
		goldCost = (int)info.GetValue("goldCost", typeof(int));
		discount = (int)info.GetValue ("discount", typeof(int));
		unlockLevel = (int)info.GetValue ("unlockLevel", typeof(int));
		goldForUnlockNow = (int)info.GetValue ("goldForUnlockNow", typeof(int));
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("name",name);
		info.AddValue("carID", carID);
		info.AddValue("moneyCost", (int)moneyCost);
		info.AddValue("goldCost", (int)goldCost);
		info.AddValue("discount", (int)discount);
		info.AddValue("unlockLevel", (int)unlockLevel);
		info.AddValue("goldForUnlockNow", (int)goldForUnlockNow);
	}
}

public class ShopCalculator
{
	/// <summary>
	/// Integer percentage discount that truncates the removed part: cost 250 at 20 gives 250 - 50 =
	/// 200, and cost 99 at 15 gives 99 - 14 = 85.
	/// </summary>
	public static int DiscountCost(int discount, int cost)
	{
		int cost2 = cost - (cost * discount / 100);
		return cost2;
	}
}

[Serializable]
public class CarTuningData
{
	public List<CarPaintParam> paintParams;
	/// <summary>
	/// A value of -1 for specialTuning, CoolerAir or Visor means no part is shown; other values
	/// index the matching CarSettings array.
	/// </summary>
	public int specialTuning = -1;
	public int TyreType;
	public int rimsID;
	public List<DecalData> decals = new List<DecalData>();
	public int CoolerAir = -1;
	public int Visor = -1;
	public bool wheelArch;
	public bool curbFeelers;
}

[Serializable]
public class CarPaintParam{
	public CarPartType partType;
	public ColorType colorType;
	public Color color;

	public CarPaintParam()
	{
		
	}

	public CarPaintParam(CarPartType partType, ColorType colorType, Color color)
	{
		this.partType = partType;
		this.colorType = colorType;
		this.color = color;
	}
}

[Serializable]
public class DecalData
{
	public string uID;
	public Color color;
	public int spriteID;
	public Vector3 position;
	public Vector3 rotation;
	public Vector3 scale = Vector3.one;

	public DecalSide decalSide;
	public bool mirror;
	public bool inverse;

	public DecalData()
	{
		
	}

	public DecalData(string uid, int spriteID, Color color, Vector3 position, Vector3 rotation, DecalSide decalSide)
	{
		this.uID = uid;
		this.spriteID = spriteID;
		this.color = color;
		this.position = position;
		this.rotation = rotation;
		this.decalSide = decalSide;
	}

	/// <summary>
	/// The position and rotation are zero and the colour is white; scale keeps its Vector3.one
	/// initializer.
	/// </summary>
	public DecalData(string uid, int spriteID, DecalSide decalSide)
	{
		this.uID = uid;
		this.spriteID = spriteID;
		this.color = Color.white;
		this.position = Vector3.zero;
		this.rotation = Vector3.zero;
		this.decalSide = decalSide;
	}

	/// <summary>
	/// Copies every field except uID, so the decal keeps its identity while taking another decal's
	/// look.
	/// </summary>
	public void Replace(DecalData rd)
	{
		color = rd.color;
		spriteID = rd.spriteID;
		position = rd.position;
		rotation = rd.rotation;
		scale = rd.scale;
		decalSide = rd.decalSide;
		mirror = rd.mirror;
		inverse = rd.inverse;
	}
}

[Serializable]
public class DecalTransform
{
	/// <summary>
	/// Links the saved decal data to its spawned decal and to its mirrored counterpart.
	/// </summary>
	public DecalData data;
	public Decal decalChild;
	public Decal decalChildMirror;

	public DecalTransform()
	{
		
	}

	public DecalTransform(DecalData data, Decal decalChild, Decal decalChildMirror)
	{
		this.data = data;
		this.decalChild = decalChild;
		this.decalChildMirror = decalChildMirror;
	}

	public override bool Equals(object obj) 
	{
		var rd = obj as DecalData;
		return rd.uID == data.uID;
	}
}
[Serializable]
public class CarData
{
	public string carID;
	public CarTuningData tuning;
	/// <summary>
	/// Stays unset until BuyCarAndChangeId assigns it, and is then used to look up and save the
	/// garage entry.
	/// </summary>
	public string GarageID;

	public CarData()
	{
		
	}
}
