/*
 * Persistent singleton that prices the difference between the car being tuned (tunedCarData) and
 * the player's current car. FillShopCart compares each part and the paint against CarManager's
 * currentCarData, adds per-decal entries from CheckAllDecal measured against the car found by its
 * GarageID, and stores the result in shopCart, which CarIsChanged reads. RemoveTuning undoes a
 * single cart entry on tunedCarData. Part entries come from the ProductsInfo catalog, while decal
 * entries are built fresh on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShopManager : MonoBehaviour
{
	public DecalAtlas[] decalsAtlases;
	public List<ShopDecal> shopDecals;
	public CarData tunedCarData;
	public static ShopManager ins;
	public bool IsCarChanged;


	/// <summary>
	/// Catalog arguments are id, name, GoldCost and optional MoneyCost, so paint and visor cost 0
	/// gold and 200 money. The decal entry is not used by FillShopCart, which prices decals through
	/// CheckAllDecal instead.
	/// </summary>
	public List<TuningProduct> ProductsInfo = new List<TuningProduct>
	{
		new TuningProduct(TuningDetailStates.WHEEL_ARCH, "Wheel Arch",10),
		new TuningProduct(TuningDetailStates.TIRES, "Tires",10),
		new TuningProduct(TuningDetailStates.CONTINENTAL_KITS, "Continental Kit",30),
		new TuningProduct(TuningDetailStates.CURB_FEELERS, "Curb Feelers",15),
		new TuningProduct(TuningDetailStates.COOLERS, "Cooler",30),
		new TuningProduct(TuningDetailStates.RIMS, "Rims",20),
		new TuningProduct(TuningDetailStates.DECALS, "Vinyls",1),
		new TuningProduct(TuningDetailStates.PAINT, "Paint",0,200),
		new TuningProduct(TuningDetailStates.VISORS, "Visor",0,200)
	};

	public List<TuningProduct> shopCart = new List<TuningProduct>();

	/// <summary>
	/// Сопоставляет деталь машины в магазине с деталью в гараже, чтобы вычесть стоимасть детали в магазине
	/// </summary>
	/// <param name="product"></param>
	internal void RemoveTuning(TuningProduct product)
	{
		// Non-decal parts are copied back from currentCarData.tuning, while decals are restored
		// from the car looked up by GarageID, as in CheckAllDecal.
		var orginalTuning = CarManager.ins.currentCarData.tuning;
		// Each product id restores only its own field.
		if (product.id.Equals(TuningDetailStates.PAINT))
		{
			tunedCarData.tuning.paintParams = orginalTuning.paintParams;
		}
		if (product.id.Equals(TuningDetailStates.TIRES))
		{
			tunedCarData.tuning.TyreType = orginalTuning.TyreType;
		}
		if (product.id.Equals(TuningDetailStates.COOLERS))
		{
			tunedCarData.tuning.CoolerAir = orginalTuning.CoolerAir;
		}
		if (product.id.Equals(TuningDetailStates.CONTINENTAL_KITS))
		{
			tunedCarData.tuning.specialTuning = orginalTuning.specialTuning;
		}
		if (product.id.Equals(TuningDetailStates.RIMS))
		{
			tunedCarData.tuning.rimsID = orginalTuning.rimsID;
		}
		if (product.id.Equals(TuningDetailStates.CURB_FEELERS))
		{
			tunedCarData.tuning.curbFeelers = orginalTuning.curbFeelers;
		}
		if (product.id.Equals(TuningDetailStates.WHEEL_ARCH))
		{
			tunedCarData.tuning.wheelArch = orginalTuning.wheelArch;
		}
		if (product.id.Equals(TuningDetailStates.VISORS))
		{
			tunedCarData.tuning.Visor = orginalTuning.Visor;
		}
		if (product.id.Equals(TuningDetailStates.DECALS))
		{
			var original = CarManager.ins.GetCarByGarageId(CarManager.ins.currentCarData.GarageID);
			var garageTuning = original.tuning;
			// REMOVED puts the garage decal with the same uID back, ADDED drops every tuned decal
			// with that uID, and CHANGED copies the garage decal's values onto the tuned one
			// through Replace; each branch expects a decal with that uID on the side it reads,
			// since First throws when nothing matches.
			if (product.actionWithProduct == ActionWithProduct.REMOVED)
			{
				tunedCarData.tuning.decals.Add(garageTuning.decals.First(f => f.uID.Equals(product.uID)));
			}
			if (product.actionWithProduct == ActionWithProduct.ADDED)
			{
				tunedCarData.tuning.decals.RemoveAll(s=> s.uID.Equals(product.uID));
			}
			if (product.actionWithProduct == ActionWithProduct.CHANGED)
			{
				var decalOriginal = garageTuning.decals.First(s => s.uID.Equals(product.uID));
				tunedCarData.tuning.decals.First(s => s.uID.Equals(product.uID)).Replace(decalOriginal);
			}
		}
	}

	public Sprite GetSpriteByID(int id)
	{
		return shopDecals.FirstOrDefault(f => f.data.spriteID.Equals(id)).sprite;
	}

	private void Awake()
	{
		// Only the first instance becomes ins and survives scene loads; any later copy destroys
		// its own GameObject.
		if (ins == null)
		{
			ins = this;
			DontDestroyOnLoad(gameObject);
			// Without scene data the decals on sale come from Resources "Data/ShopDecals" (a JSON
			// list of ShopDecal), each with the sprite "Decals/<spriteID>".
			if (shopDecals == null || shopDecals.Count == 0)
			{
				shopDecals = FindObjectOfType<FileManager>().LoadFromResource<List<ShopDecal>>("Data/ShopDecals");
				shopDecals.ForEach(d => d.sprite = Resources.Load<Sprite>("Decals/" + d.data.spriteID));
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Сравнивает две машины по общим деталям
	/// </summary>
	internal void FillShopCart()
	{
		var tuning = tunedCarData.tuning;
		var original = CarManager.ins.currentCarData.tuning;
		// Clearing first lets FillShopCart be called repeatedly without duplicating entries; each
		// differing part adds the shared catalog instance, not a new product.
		shopCart.Clear();

		if (CompareRims(tuning, original))
		{
			shopCart.Add(ProductsInfo.First(f => f.id.Equals(TuningDetailStates.RIMS)));
		}
		
		if (tuning.curbFeelers != original.curbFeelers)
		{
			shopCart.Add(ProductsInfo.First(f => f.id.Equals(TuningDetailStates.CURB_FEELERS)));
		}
		if (tuning.Visor != original.Visor)
		{
			shopCart.Add(ProductsInfo.First(f => f.id.Equals(TuningDetailStates.VISORS)));
		}
		if (tuning.CoolerAir != original.CoolerAir)
		{
			shopCart.Add(ProductsInfo.First(f => f.id.Equals(TuningDetailStates.COOLERS)));
		}
		if (tuning.TyreType != original.TyreType)
		{
			shopCart.Add(ProductsInfo.First(f => f.id.Equals(TuningDetailStates.TIRES)));
		}
		if (tuning.specialTuning != original.specialTuning)
		{
			shopCart.Add(ProductsInfo.First(f => f.id.Equals(TuningDetailStates.CONTINENTAL_KITS)));
		}
		if (tuning.wheelArch != original.wheelArch)
		{
			shopCart.Add(ProductsInfo.First(f => f.id.Equals(TuningDetailStates.WHEEL_ARCH)));
		}
		shopCart.AddRange(CheckAllDecal(tuning));//Цикл по всем деталям
		//Проверка цвета машины
		if (ComparePaints(tuning, original))
		{
			shopCart.Add(ProductsInfo.First(f => f.id.Equals(TuningDetailStates.PAINT)));
		}

	}
	/// <summary>
	/// Возвращает деталям машины исходные настройки.
	/// </summary>
	internal void RevertAllTuning()
	{
		tunedCarData.tuning = CarManager.ins.currentCarData.tuning;
	}

	public bool CarIsChanged()
	{
		// Reflects only the last FillShopCart result, so it stays false until the cart has been
		// filled.
		return shopCart.Count > 0;
	}

	/// <summary>
	/// Проверка всех наклеек на "оригинальность"
	/// </summary>
	/// <param name="tuning"></param>
	public List<TuningProduct> CheckAllDecal(CarTuningData tuning)
	{
		var exListDecalProducts = new List<TuningProduct>();
		var original = CarManager.ins.GetCarByGarageId(CarManager.ins.currentCarData.GarageID);
		var originalTuning = original.tuning;
		// Example: original decals A and B with tuned decals A (moved) and C give a Changed entry
		// for A, an Add entry for C at its shop price and a Delete entry for B, in that order.
		foreach (var decal in tuning.decals)
		{
			var exDecal = originalTuning.decals.FirstOrDefault(f => f.uID.Equals(decal.uID));//Находим такую же наклейку, если она есть
			if (exDecal != null)//Если есть, то значит это просто изменения
			{
				if (exDecal.color != decal.color || exDecal.mirror != decal.mirror || exDecal.position != decal.position || exDecal.scale != decal.scale || exDecal.rotation != decal.rotation || exDecal.inverse != decal.inverse)//Сравнивает, не изменились ли параметры наклейки
				{
					var shopDecal = shopDecals.First(f => f.data.spriteID.Equals(decal.spriteID));
					// Changed and deleted decals cost 0 gold; only added ones carry the shop
					// decal's price.
					exListDecalProducts.Add(new TuningProduct(TuningDetailStates.DECALS, "Changed Decal", GoldCost: 0, sprite: shopDecal.sprite, uID: decal.uID, actionWithProduct: ActionWithProduct.CHANGED));//Добавляется Product - изменения
				}

				continue;
			}
			// Each decal's spriteID must exist in shopDecals, since First throws when no shop
			// decal matches.
			var addedShopDecal = shopDecals.First(f => f.data.spriteID.Equals(decal.spriteID));
			exListDecalProducts.Add(new TuningProduct(TuningDetailStates.DECALS, "Add Decal", GoldCost: addedShopDecal.price, sprite: addedShopDecal.sprite, uID: decal.uID, actionWithProduct: ActionWithProduct.ADDED));		//Новый TuningProduct - продакт.

		}
		foreach (var decal in originalTuning.decals)//Проверка на которых не было наклеек, на новых(по уникальности/идентификатору наклейки)
		{
			var exDecal = tuning.decals.FirstOrDefault(f => f.uID.Equals(decal.uID));
			if (exDecal == null)
			{
				var shopDecal = shopDecals.First(f => f.data.spriteID.Equals(decal.spriteID));
				exListDecalProducts.Add(new TuningProduct(TuningDetailStates.DECALS, "Delete Decal", GoldCost: 0, sprite: shopDecal.sprite, uID: decal.uID, actionWithProduct: ActionWithProduct.REMOVED));//Новый TuningProduct - продакт.
			}
		}
		return exListDecalProducts;//Возвращает список изменений.
	}

	/// <summary>
	/// Проверка - всех деталей на идентичность.
	/// </summary>
	public bool CompareAllDetails(CarTuningData tuning, CarTuningData original)
	{
		// Returns true when any of the six simple parts differ; rims, paint and decals are not
		// included.
		return tuning.CoolerAir != original.CoolerAir || tuning.Visor != original.Visor || tuning.curbFeelers != original.curbFeelers ||
		 tuning.wheelArch != original.wheelArch || tuning.TyreType != original.TyreType || tuning.specialTuning != original.specialTuning;
	}

	/// <summary>
	/// Сравнение дисков
	/// </summary>
	/// <param name="tuning"></param>
	/// <param name="original"></param>
	/// <returns></returns>
	public bool CompareRims(CarTuningData tuning, CarTuningData original)
	{
		// Like the other Compare methods, true means the two differ.
		return !tuning.rimsID.Equals(original.rimsID);//Достаточно поменять ID
	}

	public int GetRimsCount()
	{
		// Loads every RimSettings asset under Resources/Rims on each call just to count them.
		return Resources.LoadAll<RimSettings>("Rims").Length;
	}

	public int GetTiresCount()
	{
		return Resources.LoadAll<TireSettings>("Tires").Length;
	}
	/// <summary>
	/// Сравнение покраски детели.
	/// </summary>
	/// <param name="tuning"></param>
	/// <param name="original"></param>
	/// <returns></returns>
	public bool ComparePaints(CarTuningData tuning, CarTuningData original)
	{
		foreach (var paintTun in tuning.paintParams)
		{
			// Every tuned part type must have a paint entry in the original; the first part whose
			// color or colorType differs returns true, and parts present only in the original are
			// not checked.
			var paint = original.paintParams.First(f => f.partType.Equals(paintTun.partType));
			if (paint.color != paintTun.color || paint.colorType != paintTun.colorType)
			{
				return true;
			}
		}
		return false;
	}
}
