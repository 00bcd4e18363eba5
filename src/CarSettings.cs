/*
 * Holds references to a car model's renderers, camera points and wheel axes, and rebuilds its
 * wheels. FindCarParts fills body, body2, chrome, interior and glass. It does this through
 * FindCarPart, which tries several alternative child names in turn via FindingParts.
 * ApplyDefaultMaterialsToCarParts then gives whichever of those renderers are set a material
 * loaded from Resources. ChangeAllTires and ChangeAllRims replace the tire or rim under every
 * WheelAxis with a prefab from Resources, falling back to number 1. The tire's rimScale and
 * wheelColliderRadius size the rim and collider, and isBigCar adds fixed amounts to both.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarSettings : MonoBehaviour {
    public GameObject carMesh;
    [Header("Visuals")]
    public MeshRenderer body;
    public MeshRenderer body2;
    public MeshRenderer glass;
    public MeshRenderer[] specialTuning;
    public MeshRenderer[] coolers;
    public MeshRenderer[] visors;
    public MeshRenderer backWheelArch;
    public GameObject curbFeelers;
    public MeshRenderer interior;
    public MeshRenderer chrome;
    [Header("Other Data")]
    public CarData carData;

    public List<DecalTransform> decalTransforms;
    public Transform decalsContent;
    public Transform camHoodView;
    public Transform camWheelView;
    /// <summary>
    /// When isBigCar is true, the two values below are added to the rim and tire scale and to the
    /// collider radius in ChangeAllTires and ChangeAllRims.
    /// </summary>
    public bool isBigCar = false;
    public float bigCarRadiusColliderAdd = 0.1f;
    public float bigCarRadiusRimAdd = 0.3f;
    public bool blockSlabsRims;

    public WheelAxis[] wheelsAxis;

    [ContextMenu("FindCarParts")]
    public void FindCarParts()
    {
        // Keys are tried in order and the first match wins, so a child named "Body" is used only
        // when no child is named exactly "body".
        GameObject findBody = FindCarPart(new string[] {"body", "Body", "CarBody"});
        if (findBody != null)
        {
            // GetComponent gives null when the found object has no MeshRenderer, which leaves the
            // field null; ApplyDefaultMaterialsToCarParts skips null fields.
            body = findBody.GetComponent<MeshRenderer>();
        }
        GameObject findBody2 = FindCarPart(new string[] {"body 2", "Body 2", "Body1"});
        if (findBody2 != null)
        {
            body2 = findBody2.GetComponent<MeshRenderer>();
        }
        GameObject findChrome = FindCarPart(new string[] {"chrome", "Chrome"});
        if (findChrome != null)
        {
            chrome = findChrome.GetComponent<MeshRenderer>();
        }

        GameObject findInterior = FindCarPart(new string[] {"inter", "interior", "Inter", "Interior"});
        if (findInterior != null)
        {
            interior = findInterior.GetComponent<MeshRenderer>();
        }

        GameObject findGlass = FindCarPart(new string[] {"glass", "glasses","glas","Glass"});
        if (findGlass != null)
        {
            glass = findGlass.GetComponent<MeshRenderer>();
        }
    }


    [ContextMenu("ApplyDefaultMaterialsToCarParts")]
    public void ApplyDefaultMaterialsToCarParts()
    {
        // Resources.Load gives null for a missing path. Only the chrome assignment also requires
        // its material to have loaded.
        Material defaultBodyMat = Resources.Load<Material>("Cars/CarsMaterials/Body/Glossy");
        Material defaultChromeMat = Resources.Load<Material>("Cars/CarsMaterials/CarChrome");
        Material defaultInteriorMat = Resources.Load<Material>("Cars/CarsMaterials/CarInterior");
        Material defaultGlassMat = Resources.Load<Material>("Cars/CarsMaterials/CarGlass");

        if (body != null)
        {
            // Assigning through .material makes Unity give this renderer its own copy of the
            // material.
            body.material = defaultBodyMat;
        }
        if (body2 != null)
        {
            body2.material = defaultBodyMat;
        }

        if (glass != null)
        {
            glass.material = defaultGlassMat;
        }

        if (interior != null)
        {
            interior.material = defaultInteriorMat;
        }
        if (chrome != null && defaultChromeMat != null)
        {
            chrome.material = defaultChromeMat;
        }
    }

    /// <summary>
    /// Checks only the direct children of carMesh, not deeper descendants. The name must match
    /// exactly, case included. carMesh must be set.
    /// </summary>
    public GameObject FindingParts(string findKey)
    {
        foreach (Transform child in carMesh.transform)
        {
            if (child.gameObject.name == findKey)
            {
                return child.gameObject;
            }
        }
        Debug.Log("key :" + findKey + " -  not found");
        return null;
    }

    /// <summary>
    /// With no matches, or an empty key array, it returns null after logging each missed key plus
    /// one summary line.
    /// </summary>
    public GameObject FindCarPart(string[] finderKeys)
    {
        GameObject findResult = null;

        foreach (string key in finderKeys)
        {
            findResult = FindingParts(key);

            if (findResult != null)
            {
                return findResult;
            }
        }
        Debug.Log("<color=yellow> PartNotFound </color>");
        return findResult;

    }


    /// <summary>
    /// Each axis forwards both materials to its rim; see WheelAxis.
    /// </summary>
    public void ApplyMaterialsToWheels(Material rim, Material rimAlt)
    {
        foreach (WheelAxis wheel in wheelsAxis)
        {
            wheel.ApplyMaterialsToWheel(rim, rimAlt);
        }

    }
    public void ChangeAllRims(int newWheelID)
    {
        // For example, id 7 loads "Rims/Rim_7"; if no such prefab exists, "Rims/Rim_1" is used
        // instead.
        Object newWheel = Resources.Load(string.Format("Rims/Rim_{0}", newWheelID));
        if (newWheel == null)
        {
            newWheel = Resources.Load(string.Format("Rims/Rim_{0}", 1));
        }

        foreach (WheelAxis wheel in wheelsAxis)
        {
            // Unlike the tire in ChangeAllTires, an existing rim is required here. Destroy takes
            // effect at the end of the frame, so the old rim still exists until then.
            Destroy(wheel.wheel.gameObject);
            GameObject rim = Instantiate(newWheel as GameObject);
            // The prefab root must carry RimSettings, or the next lines fail on a null wheel.
            wheel.wheel = rim.GetComponent<RimSettings>();

            // The parent is set first and the local transform reset afterward, so the rim sits at
            // the axis origin with no leftover offset.
            wheel.wheel.transform.SetParent(wheel.transform);
            wheel.wheel.transform.localPosition = Vector3.zero;
            wheel.wheel.transform.localRotation = Quaternion.Euler(Vector3.zero);
            // A fitted tire sets the rim's size, as ChangeAllTires does.
            wheel.wheel.transform.localScale = wheel.tire != null ? wheel.tire.rimScale : Vector3.one;

            if (isBigCar)
            {
                // Big cars get bigCarRadiusRimAdd on every axis, e.g. 0.3 on a scale of one gives 1.3.
                wheel.wheel.transform.localScale += new Vector3(bigCarRadiusRimAdd, bigCarRadiusRimAdd, bigCarRadiusRimAdd);
            }
        }
    }
    internal void ChangeAllTires(int tyreType)
    {
        // Same fallback as rims: a missing "Tires/Tire_N" prefab falls back to "Tires/Tire_1".
        Object newTire = Resources.Load(string.Format("Tires/Tire_{0}", tyreType));
        if (newTire == null)
        {
            newTire = Resources.Load(string.Format("Tires/Tire_{0}", 1));
        }

        foreach (WheelAxis wheel in wheelsAxis)
        {
            if(wheel.tire != null){
                Destroy(wheel.tire.gameObject);
            }
            GameObject tire = Instantiate(newTire as GameObject);
            wheel.tire = tire.GetComponent<TireSettings>();
            wheel.tire.transform.SetParent(wheel.transform);

            wheel.tire.transform.localPosition = Vector3.zero;
            wheel.tire.transform.localRotation = Quaternion.Euler(Vector3.zero);
            wheel.tire.transform.localScale = Vector3.one;
            wheel.wheelCollider.radius = wheel.tire.wheelColliderRadius;
            // The rim is resized to the new tire, so this needs a rim already present on every
            // axis.
            wheel.wheel.transform.localScale = wheel.tire.rimScale;

            if (isBigCar)
            {
                // Example: rimScale (1,1,1), rim add 0.3 and collider add 0.1 on a 0.35 tire give
                // a rim of 1.3, a tire of 1.3 and a collider radius of 0.45.
                Vector3 addVector = new Vector3(bigCarRadiusRimAdd, bigCarRadiusRimAdd, bigCarRadiusRimAdd);
                wheel.wheel.transform.localScale = wheel.tire.rimScale + addVector;
                wheel.wheelCollider.radius = wheel.tire.wheelColliderRadius + bigCarRadiusColliderAdd;
                wheel.tire.transform.localScale = Vector3.one + addVector;
            }
        }
    }
}
