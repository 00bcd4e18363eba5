/*
 * A clickable car-part marker for the paint dialog. A click selects its part in PaintCarDialog. On
 * Start, the alternate body or alternate rims marker hides itself when the last spawned car lacks
 * that part; for rims, only the first axis's wheel is checked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectableElement : MonoBehaviour, IPointerClickHandler
{
    public CarPartType partType;

    public PaintCarDialog paintDialog;

	public void Start()
	{		
		// Start runs once, so the part check uses the car spawned at that moment.
		if (partType == CarPartType.BODY_ALT && CarManager.ins.lastSpawnedCar.body2 == null) {
			gameObject.SetActive (false);
		}

		if (partType == CarPartType.RIMS_ALT && CarManager.ins.lastSpawnedCar.wheelsAxis[0].wheel.rimAltMesh == null ) {
			gameObject.SetActive (false);
		}
	}

    public void OnPointerClick(PointerEventData eventData)
    {
        paintDialog.ChangePartState(partType);
    }
}
