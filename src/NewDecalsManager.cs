using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Draws the decals of a car's tuning and edits those of the player car. The pending decals live in
/// ShopManager.tunedCarData.tuning.decals (the cart prices them); every edit changes that list and
/// the drawn decals together.
/// </summary>
public class NewDecalsManager : MonoBehaviour
{
    public static NewDecalsManager ins;

    /// <summary>
    /// The decal being edited on the player car, or null.
    /// </summary>
    private DecalTransform _currentDecal;
    private CarSettings _currentCar;

    private void Awake()
    {
        if (ins == null)
        {
            ins = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Redraws all decals of data on the car and lists them in car.decalTransforms. A read-only car
    /// (a bot or an opponent) keeps data's own decals; the player car's decals are bound to the
    /// pending tuning's entries, so editing them changes the cart.
    /// </summary>
    public void SpawnAllDecalsToCar(CarSettings car, CarData data, bool isReadOnly)
    {
        if (car == null)
        {
            return;
        }

        string currentUID = car == _currentCar && _currentDecal != null ? _currentDecal.data.uID : null;
        DestroyAllDrawnDecals(car);

        if (data == null || data.tuning == null || data.tuning.decals == null)
        {
            return;
        }

        List<DecalData> pending = isReadOnly ? null : GetPendingDecals();
        foreach (DecalData decalData in data.tuning.decals)
        {
            DecalData bound = decalData;
            if (pending != null)
            {
                bound = pending.FirstOrDefault(f => string.Equals(f.uID, decalData.uID)) ?? decalData;
            }
            SpawnDecal(car, bound);
        }

        if (currentUID != null)
        {
            _currentDecal = car.decalTransforms.FirstOrDefault(f => string.Equals(f.data.uID, currentUID));
        }
    }

    /// <summary>
    /// The shop decal with this sprite ID, or null.
    /// </summary>
    public ShopDecal GetDecalByID(int spriteID)
    {
        return ShopManager.ins.shopDecals.FirstOrDefault(f => f.data.spriteID.Equals(spriteID));
    }

    /// <summary>
    /// Removes every decal of the list from the player car and from the pending tuning, then empties
    /// the list.
    /// </summary>
    public void RemoveAllDecals(List<DecalData> decals)
    {
        if (decals == null)
        {
            return;
        }

        CarSettings car = CarManager.ins.lastSpawnedCar;
        foreach (DecalData decalData in decals.ToList())
        {
            RemoveDecal(car, decalData.uID);
        }
        decals.Clear();
        _currentDecal = null;
    }

    /// <summary>
    /// Selects a decal already drawn on the player car for editing.
    /// </summary>
    public void EditCurrentDecal(string uID)
    {
        CarSettings car = CarManager.ins.lastSpawnedCar;
        if (car == null || car.decalTransforms == null)
        {
            return;
        }

        _currentCar = car;
        _currentDecal = car.decalTransforms.FirstOrDefault(f => string.Equals(f.data.uID, uID));
    }

    /// <summary>
    /// Draws a new decal on the car and adds it to the pending tuning if it is not there yet;
    /// select makes it the decal being edited.
    /// </summary>
    public void InstanceNewDecal(CarSettings car, DecalData data, bool select)
    {
        if (car == null || data == null)
        {
            return;
        }

        List<DecalData> pending = GetPendingDecals();
        if (pending != null)
        {
            DecalData existing = pending.FirstOrDefault(f => string.Equals(f.uID, data.uID));
            if (existing == null)
            {
                pending.Add(data);
            }
            else
            {
                data = existing;
            }
        }

        string uID = data.uID;
        DecalTransform decal = car.decalTransforms != null ? car.decalTransforms.FirstOrDefault(f => string.Equals(f.data.uID, uID)) : null;
        if (decal == null)
        {
            decal = SpawnDecal(car, data);
        }
        if (select)
        {
            _currentCar = car;
            _currentDecal = decal;
        }
    }

    /// <summary>
    /// Recolours the decal being edited and its pending entry.
    /// </summary>
    public void ChangeCurrentDecalColor(Color color)
    {
        if (_currentDecal == null)
        {
            return;
        }

        _currentDecal.data.color = color;
        List<DecalData> pending = GetPendingDecals();
        if (pending != null)
        {
            DecalData entry = pending.FirstOrDefault(f => string.Equals(f.uID, _currentDecal.data.uID));
            if (entry != null)
            {
                entry.color = color;
            }
        }

        if (_currentDecal.decalChild != null)
        {
            _currentDecal.decalChild.SetColor(color);
        }
        if (_currentDecal.decalChildMirror != null)
        {
            _currentDecal.decalChildMirror.SetColor(color);
        }
    }

    /// <summary>
    /// Removes the decal being edited from the car and from the pending tuning.
    /// </summary>
    public void RemoveCurrentDecal()
    {
        if (_currentDecal == null)
        {
            return;
        }

        RemoveDecal(_currentCar != null ? _currentCar : CarManager.ins.lastSpawnedCar, _currentDecal.data.uID);
        _currentDecal = null;
    }

    public void ExitFromEditingDecal()
    {
        _currentDecal = null;
        _currentCar = null;
    }

    private static List<DecalData> GetPendingDecals()
    {
        CarData tuned = ShopManager.ins.tunedCarData;
        if (tuned == null || tuned.tuning == null)
        {
            return null;
        }
        if (tuned.tuning.decals == null)
        {
            tuned.tuning.decals = new List<DecalData>();
        }
        return tuned.tuning.decals;
    }

    /// <summary>
    /// Draws one decal (and its mirror when data.mirror) under the car's decalsContent and lists it
    /// in car.decalTransforms.
    /// </summary>
    private DecalTransform SpawnDecal(CarSettings car, DecalData data)
    {
        if (car.decalTransforms == null)
        {
            car.decalTransforms = new List<DecalTransform>();
        }

        ShopDecal shopDecal = GetDecalByID(data.spriteID);
        Sprite sprite = shopDecal != null ? shopDecal.sprite : null;
        Transform content = car.decalsContent != null ? car.decalsContent : car.transform;

        Decal decal = CreateDecal(content, data, sprite, false);
        Decal mirror = data.mirror ? CreateDecal(content, data, sprite, true) : null;

        var decalTransform = new DecalTransform(data, decal, mirror);
        car.decalTransforms.Add(decalTransform);
        return decalTransform;
    }

    private static Decal CreateDecal(Transform content, DecalData data, Sprite sprite, bool mirror)
    {
        var decalObject = new GameObject(mirror ? "Decal " + data.uID + " Mirror" : "Decal " + data.uID);
        decalObject.transform.SetParent(content, false);
        Decal decal = decalObject.AddComponent<Decal>();
        decal.Init(data, sprite, mirror);
        return decal;
    }

    /// <summary>
    /// Removes the drawn decal with this uID from the car and its entry from the pending tuning.
    /// </summary>
    private void RemoveDecal(CarSettings car, string uID)
    {
        if (car != null && car.decalTransforms != null)
        {
            foreach (DecalTransform decal in car.decalTransforms.Where(f => string.Equals(f.data.uID, uID)))
            {
                DestroyDecalObjects(decal);
            }
            // RemoveAll with a predicate: DecalTransform.Equals expects a DecalData.
            car.decalTransforms.RemoveAll(f => string.Equals(f.data.uID, uID));
        }

        List<DecalData> pending = GetPendingDecals();
        if (pending != null)
        {
            pending.RemoveAll(f => string.Equals(f.uID, uID));
        }
    }

    private void DestroyAllDrawnDecals(CarSettings car)
    {
        if (car.decalTransforms == null)
        {
            car.decalTransforms = new List<DecalTransform>();
            return;
        }

        foreach (DecalTransform decal in car.decalTransforms)
        {
            DestroyDecalObjects(decal);
        }
        car.decalTransforms.Clear();
        if (car == _currentCar)
        {
            _currentDecal = null;
        }
    }

    private static void DestroyDecalObjects(DecalTransform decal)
    {
        if (decal.decalChild != null)
        {
            Destroy(decal.decalChild.gameObject);
        }
        if (decal.decalChildMirror != null)
        {
            Destroy(decal.decalChildMirror.gameObject);
        }
    }
}
