using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Paints cars from their tuning data: each CarPaintParam gives a part its finish (ColorType) and
/// colour. Keeps the live materials of the player car so the paint dialog can change them.
/// </summary>
public class PaintManager : MonoBehaviour
{
    public static PaintManager ins;

    /// <summary>
    /// Resources folder of the finish materials, one file per ColorType ("Glossy", "Matte",
    /// "Metallic"), the names CarSettings already uses.
    /// </summary>
    public const string BODY_MATERIALS_PATH = "Cars/CarsMaterials/Body/";

    /// <summary>
    /// The player car painted last, and the live finish and material of each of its parts.
    /// </summary>
    private CarSettings _paintedCar;
    private Dictionary<CarPartType, PartPaint> _livePaint = new Dictionary<CarPartType, PartPaint>();

    private class PartPaint
    {
        public ColorType colorType;
        public Material material;
    }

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
    /// Gives every part of the car a new material of its finish in its colour. A part missing from
    /// data gets an entry taken from the car's current material. For the player car the same
    /// entries are added to the garage data and the pending tuning, so the cart can compare them,
    /// and its materials become the live ones.
    /// </summary>
    public void LoadCar(CarSettings car, CarData data, bool isPlayer)
    {
        if (car == null || data == null)
        {
            return;
        }
        if (data.tuning == null)
        {
            data.tuning = new CarTuningData();
        }

        var paints = new Dictionary<CarPartType, PartPaint>();
        foreach (CarPartType part in Enum.GetValues(typeof(CarPartType)))
        {
            CarPaintParam param = GetOrAddPaintParam(data, part, car);
            if (isPlayer)
            {
                AddMissingPaintParam(CarManager.ins.currentCarData, param);
                AddMissingPaintParam(ShopManager.ins.tunedCarData, param);
            }
            paints[part] = new PartPaint { colorType = param.colorType, material = CreatePartMaterial(car, part, param) };
        }

        SetRendererMaterial(car.body, paints[CarPartType.BODY].material);
        SetRendererMaterial(car.body2, paints[CarPartType.BODY_ALT].material);
        SetRendererMaterial(car.glass, paints[CarPartType.GLASSES].material);
        if (car.wheelsAxis != null)
        {
            car.ApplyMaterialsToWheels(paints[CarPartType.RIMS].material, paints[CarPartType.RIMS_ALT].material);
        }

        if (isPlayer)
        {
            _paintedCar = car;
            _livePaint = paints;
        }
    }

    /// <summary>
    /// Repaints the car from the pending tuning (ShopManager.tunedCarData).
    /// </summary>
    public void ReloadCurrentCar(CarSettings car)
    {
        if (ShopManager.ins.tunedCarData == null)
        {
            return;
        }
        LoadCar(car, ShopManager.ins.tunedCarData, true);
    }

    /// <summary>
    /// The live material of a part of the current car; changing its colour repaints the part.
    /// </summary>
    public Material GetCarPartMaterial(CarPartType part)
    {
        CarSettings car = CarManager.ins.lastSpawnedCar;
        if (car != null && car != _paintedCar)
        {
            ReloadCurrentCar(car);
        }

        PartPaint paint;
        return _livePaint.TryGetValue(part, out paint) ? paint.material : null;
    }

    /// <summary>
    /// Writes the live finish and colour of each part of the current car into the pending tuning.
    /// The list is replaced by new entries, so a list shared with the original car stays as it was.
    /// </summary>
    public void ReplaceTuningSettings()
    {
        CarData tuned = ShopManager.ins.tunedCarData;
        if (tuned == null || _paintedCar == null || _paintedCar != CarManager.ins.lastSpawnedCar)
        {
            return;
        }
        if (tuned.tuning == null)
        {
            tuned.tuning = new CarTuningData();
        }

        var oldParams = tuned.tuning.paintParams ?? new List<CarPaintParam>();
        var newParams = new List<CarPaintParam>();
        foreach (CarPaintParam param in oldParams)
        {
            PartPaint paint;
            if (_livePaint.TryGetValue(param.partType, out paint))
            {
                newParams.Add(new CarPaintParam(param.partType, paint.colorType, paint.material.color));
            }
            else
            {
                newParams.Add(new CarPaintParam(param.partType, param.colorType, param.color));
            }
        }
        foreach (var live in _livePaint)
        {
            if (!newParams.Any(f => f.partType == live.Key))
            {
                newParams.Add(new CarPaintParam(live.Key, live.Value.colorType, live.Value.material.color));
            }
        }
        tuned.tuning.paintParams = newParams;
    }

    private CarPaintParam GetOrAddPaintParam(CarData data, CarPartType part, CarSettings car)
    {
        if (data.tuning.paintParams == null)
        {
            data.tuning.paintParams = new List<CarPaintParam>();
        }

        CarPaintParam param = data.tuning.paintParams.FirstOrDefault(f => f.partType == part);
        if (param == null)
        {
            Material current = GetRendererMaterial(car, part);
            Color color = current != null ? current.color : Color.white;
            param = new CarPaintParam(part, GetColorTypeByName(current), color);
            data.tuning.paintParams.Add(param);
        }
        return param;
    }

    private void AddMissingPaintParam(CarData data, CarPaintParam param)
    {
        if (data == null)
        {
            return;
        }
        if (data.tuning == null)
        {
            data.tuning = new CarTuningData();
        }
        if (data.tuning.paintParams == null)
        {
            data.tuning.paintParams = new List<CarPaintParam>();
        }
        if (!data.tuning.paintParams.Any(f => f.partType == param.partType))
        {
            data.tuning.paintParams.Add(new CarPaintParam(param.partType, param.colorType, param.color));
        }
    }

    /// <summary>
    /// A copy of the finish material in the part's colour. Glass keeps its own material (it has no
    /// finish choice), as does a part whose finish material is missing.
    /// </summary>
    private Material CreatePartMaterial(CarSettings car, CarPartType part, CarPaintParam param)
    {
        Material source = part == CarPartType.GLASSES ? null : GetColorTypeMaterial(param.colorType);
        if (source == null)
        {
            source = GetRendererMaterial(car, part);
        }

        Material material = source != null ? new Material(source) : new Material(Shader.Find("Standard"));
        material.color = param.color;
        return material;
    }

    private Material GetColorTypeMaterial(ColorType colorType)
    {
        return Resources.Load<Material>(BODY_MATERIALS_PATH + GetColorTypeFileName(colorType));
    }

    /// <summary>
    /// GLOSSY -> "Glossy".
    /// </summary>
    private static string GetColorTypeFileName(ColorType colorType)
    {
        string name = colorType.ToString();
        return name.Substring(0, 1) + name.Substring(1).ToLowerInvariant();
    }

    /// <summary>
    /// The finish a material was made from, found by its name; GLOSSY when the name tells none.
    /// </summary>
    private static ColorType GetColorTypeByName(Material material)
    {
        if (material != null)
        {
            string name = material.name.Replace(" (Instance)", string.Empty).Trim();
            foreach (ColorType colorType in Enum.GetValues(typeof(ColorType)))
            {
                if (string.Equals(name, colorType.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return colorType;
                }
            }
        }
        return ColorType.GLOSSY;
    }

    private static Material GetRendererMaterial(CarSettings car, CarPartType part)
    {
        switch (part)
        {
            case CarPartType.BODY:
                return car.body != null ? car.body.sharedMaterial : null;
            case CarPartType.BODY_ALT:
                return car.body2 != null ? car.body2.sharedMaterial : null;
            case CarPartType.GLASSES:
                return car.glass != null ? car.glass.sharedMaterial : null;
            case CarPartType.RIMS:
            case CarPartType.RIMS_ALT:
                if (car.wheelsAxis == null)
                {
                    return null;
                }
                foreach (WheelAxis axis in car.wheelsAxis)
                {
                    if (axis == null || axis.wheel == null)
                    {
                        continue;
                    }
                    MeshRenderer mesh = part == CarPartType.RIMS ? axis.wheel.rimMesh : axis.wheel.rimAltMesh;
                    if (mesh != null)
                    {
                        return mesh.sharedMaterial;
                    }
                }
                return null;
        }
        return null;
    }

    private static void SetRendererMaterial(MeshRenderer renderer, Material material)
    {
        if (renderer != null)
        {
            renderer.sharedMaterial = material;
        }
    }
}
