/*
 * Car paint screen, driven by the selected part in paintPartState. Slider color changes are
 * written to that part's material and pushed into the tuning settings. A material-type choice is
 * stored in the tuned car's paint entry for the part, and the car is then reloaded. Start hooks up
 * the sliders and selects the body. OnDestroy reloads the car and unhooks the sliders.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PaintCarDialog : BaseDialog {

	[SerializeField] ColorSlidersPanel colorSliders;

	public CarPartType paintPartState;

	public List<MaterialTypeSelector> materialTypes;

	public GameObject materialTypesView;

	
	public void Start()
	{
		colorSliders.OnChangeColor += OnChangeColor;
		ChangePartState (CarPartType.BODY);
	}

	internal void ChangeMaterialType (ColorType colorType)
	{
		// First throws InvalidOperationException if paintParams has no entry for the selected
		// part.
		ShopManager.ins.tunedCarData.tuning.paintParams.First (f => f.partType.Equals (paintPartState)).colorType = colorType;

		PaintManager.ins.ReloadCurrentCar (CarManager.ins.lastSpawnedCar);
	}

	public void OnDestroy()
	{
		PaintManager.ins.ReloadCurrentCar (CarManager.ins.lastSpawnedCar);
		colorSliders.OnChangeColor -= OnChangeColor;

	}

	public void OnChangeColor(Color color)
	{
		PaintManager.ins.GetCarPartMaterial (paintPartState).color = color;

		PaintManager.ins.ReplaceTuningSettings();
	}

	#region implemented abstract members of BaseDialog

	public override void BackButtonActions ()
	{
		_dialogManager.Open<TuningDialog>();
		Close ();
	}

	#endregion

	public void ChangePartState (CarPartType statePart)
	{
		paintPartState = statePart;
		// The sliders start from the part's current material color.
		colorSliders.UpdateSliders (PaintManager.ins.GetCarPartMaterial (paintPartState).color);
		ColorType colorType = ShopManager.ins.tunedCarData.tuning.paintParams.First (f => f.partType.Equals (paintPartState)).colorType;

		// Glass has no material-type choice, so the selector is hidden and no toggle is set for
		// it.
		materialTypesView.SetActive (statePart != CarPartType.GLASSES);


		if (statePart != CarPartType.GLASSES) {
			// Turning on the toggle that matches the stored type shows the part's current finish.
			materialTypes.First (f => f.colorType.Equals (colorType)).toggle.isOn = true;
		}
	}
}
