/*
 * Drives a car's head, brake and reverse lights each frame from the vehicle's inputs. Update flips
 * the headlight flag when L is released and reapplies it. It also shows the red flares and light
 * while brakeInput is positive and the white ones while throttleInput is negative. Two
 * context-menu methods fill the flare lists and light objects: one gathers LensFlare components
 * under the three parent transforms, the other finds active scene objects by name. Null light
 * objects are skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using System.Linq;
using UnityEngine.SocialPlatforms;

public class CarLights : MonoBehaviour
{
    public Transform frontFlaresParent;
    public Transform backRedFlaresParent;
    public Transform backWhiteFlaresParent;

    [SerializeField]
    private EVP.VehicleController car;
    [SerializeField]
    public List<LensFlare> FrontFlares = new List<LensFlare>();
    [SerializeField]
    public List<LensFlare> BackFlares = new List<LensFlare>();
    [SerializeField]
    public List<LensFlare> BackRideFlares = new List<LensFlare>();

    public GameObject frontLight;
    public GameObject backRedLight;
    public GameObject backWhiteLight;

    public bool frontLigthsActive;

    public void Awake ()
    {
    }

    public GameObject FindObjectInCar (string findObjName)
    {
        // Searches every active GameObject in the scene rather than this car's children, so with
        // several cars the first name match may belong to another car; returns null when nothing
        // matches.
        GameObject[] gos = UnityEngine.Object.FindObjectsOfType<GameObject> ();
		GameObject target = gos.Where (w => w.activeInHierarchy)
		                       .FirstOrDefault (f => f.name.Equals (findObjName));
        return target;
    }

    [ContextMenu ("FindFlaresInParents")]
    public void FindFlaresInParents ()
    {
        BackFlares.Clear ();
        FrontFlares.Clear ();
        BackRideFlares.Clear ();

        // Each parent transform must be assigned before this is run from the context menu.
        BackFlares = backRedFlaresParent.GetComponentsInChildren<LensFlare> ().ToList();
        FrontFlares = frontFlaresParent.GetComponentsInChildren<LensFlare> ().ToList ();
        BackRideFlares = backWhiteFlaresParent.GetComponentsInChildren<LensFlare> ().ToList ();
    }

    [ContextMenu ("FindLightsInCar")]
    public void FindLightsInParent ()
    {
        GameObject backLights = FindObjectInCar ("backredlights");
        GameObject frontLights = FindObjectInCar ("frontlights");
        GameObject backWhiteLights = FindObjectInCar ("backwhitelights");

        if (backLights != null) {
            backRedLight = backLights.gameObject;
        }
        if (frontLights != null) {
            frontLight = frontLights.gameObject;
        }
        if (backWhiteLights != null) {
            backWhiteLight = backWhiteLights.gameObject;
        }
    }

    public void FrontLights (bool active)
    {
        if (frontLight != null)
        {
            frontLight.SetActive (active);
        }

        FlaresActive (FrontFlares, active);
    }

    public void BrakeLights (bool active)
    {
        FlaresActive (BackFlares, active);
    }


    public void FlaresActive (List<LensFlare> flares, bool active)
    {
        if (flares != null) {
            if (flares.Count > 0) {
                foreach (LensFlare flare in flares) {

					flare.enabled = active;
                }
            }
        }
    }

    void Update ()
    {

        if (CrossPlatformInputManager.GetButtonUp (KeyCode.L.ToString ())) {
            frontLigthsActive = !frontLigthsActive;
        }

        // Reapplied every frame, so the headlights follow frontLigthsActive even if something else
        // toggles them.
        FrontLights (frontLigthsActive);

        // Brake flares follow a positive brakeInput and the white set follows a negative
        // throttleInput, e.g. -0.5; this also overrides any BrakeLights call on the next frame.
        FlaresActive (BackFlares, car.brakeInput > 0);
        FlaresActive (BackRideFlares, car.throttleInput < 0);
        if (backRedLight != null) {
            backRedLight.SetActive (car.brakeInput > 0);
        }
        if (backWhiteLight != null) {
            backWhiteLight.SetActive (car.throttleInput < 0);
        }
    }
}
