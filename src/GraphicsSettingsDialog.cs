/*
 * Lets the player change graphics options and applies or stores each change as it is made. OnOpen
 * first copies the stored settings into the panels, toggles and camera-distance slider, and only
 * then attaches the handlers, so those initial writes reach none of them. Shadows, v-sync,
 * antialiasing and reflections go straight to GameManager. Sparks, post effects and the quality
 * level also raise a restart notice, which the isShowedWarningMessage flag limits to one showing.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets;
using Lean.Localization;
using DG.Tweening;

public class GraphicsSettingsDialog : BasePopUpDialog
{
	public TogglePanel AntiAliasing;
	public TogglePanel Shadows;
	public TogglePanel VSync;
	public TogglePanel Reflections;

	public UnityEngine.UI.Toggle sparksToggle;
	public UnityEngine.UI.Toggle postEffectsToggle;

	public bool isShowedWarningMessage = false;
	public Slider camDistanseSlider;

	protected override void OnOpen (params object[] param)
	{
		UpdateView ();
		VSync.ValueChange (als.QualityVSync);
		Shadows.ValueChange (als.QualityShadows);
		Reflections.ValueChange (als.QualityRealtimeReflections);
		AntiAliasing.ValueChange (als.QualityAntialiasing);

		AntiAliasing.onValueChanged += OnChangeAntialiasing;
		VSync.onValueChanged += OnChangeVSync;
		Shadows.onValueChanged += OnChangeShadows;
		Reflections.onValueChanged += OnChangeRealtimeReflections;

		sparksToggle.onValueChanged.AddListener (SparksActive);
		postEffectsToggle.onValueChanged.AddListener (PostEffectsActive);
		camDistanseSlider.onValueChanged.AddListener (OnChangeCamDistanse);

		base.OnOpen(param);
	}

	/// <summary>
	/// The slider's float is cast to int, which drops the fraction: 350.7 is stored as 350.
	/// </summary>
	public void OnChangeCamDistanse(float val)
	{
		Debug.Log ("onChange val : "+val);
		AssistantLocator.Get<ISettingsAssistant> ().CamFarDistanse = (int)val;
	}

	/// <summary>
	/// Sets the controls from stored values; in OnOpen this runs before the listeners are added, so
	/// nothing is written back.
	/// </summary>
	public override void UpdateView()
	{
		sparksToggle.isOn = als.isEnabledSparks;
		postEffectsToggle.isOn = als.isEnabledPostEffects;
		Debug.Log ("cam far distane : "+AssistantLocator.Get<ISettingsAssistant>().CamFarDistanse);
		camDistanseSlider.value = AssistantLocator.Get<ISettingsAssistant> ().CamFarDistanse;
	}

	/// <summary>
	/// Nothing in this class clears the flag, so every change after the first notice stays silent.
	/// </summary>
	public void ShowWarningDialog()
	{
		if (!isShowedWarningMessage)
		{
			isShowedWarningMessage = true;
			_dialogManager.Open<MessageDialog> (false, null, LeanLocalization.GetTranslationText ("settings_changes_restart"));
		}
	}

	public void SparksActive(bool val)
	{
		ShowWarningDialog ();
		als.isEnabledSparks = val;
	}

	public void OnChangeShadows(int value)
	{
		GameManager.ins.ChangeShadows (value);
	}

	public void OnChangeVSync(int value)
	{
		GameManager.ins.ChangeVSync (value);
	}

	public void OnChangeAntialiasing(int value)
	{
		GameManager.ins.ChangeAntianalising (value);
	}

	/// <summary>
	/// Unlike SparksActive, this also tells GameManager that the graphics settings changed.
	/// </summary>
	public void PostEffectsActive(bool val)
	{
		ShowWarningDialog ();
		als.isEnabledPostEffects = val;
		GameManager.ins.GraphicSettingsChanged();
	}
		
	public void OnChangeRealtimeReflections(int value)
	{
		GameManager.ins.ChangeRealtimeReflections (value);
	}

	public void OnChangeGraphics(int val)
	{
		ShowWarningDialog ();
		// The Unity quality level is applied at once, then saved in als.GraphicsQuality.
		QualitySettings.SetQualityLevel (val);
		als.GraphicsQuality = val;
	}
}
