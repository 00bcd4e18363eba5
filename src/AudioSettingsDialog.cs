/*
 * Popup that shows three stored audio settings as toggles and writes each toggle change straight
 * back to the settings assistant. OnOpen syncs the toggles from the stored values before adding
 * the listeners, so that first sync does not call the handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AudioSettingsDialog : BasePopUpDialog 
{
    public Toggle garageMusicToggle;
    public Toggle soundEffectsToggle;
    public Toggle HydraulicSoundsToggle;

    protected override void OnOpen(params object[] param)
    {
        UpdateView();
        garageMusicToggle.onValueChanged.AddListener(GarageMusicActive);
        soundEffectsToggle.onValueChanged.AddListener(SoundActive);
        HydraulicSoundsToggle.onValueChanged.AddListener(HydraulicSoundActive);
        base.OnOpen(param);
    }

    public override void UpdateView()
    {

        // Runs on open and again whenever UIManager raises AnyChanged, through the subscription
        // made in BaseDialog.Awake; a toggle only raises onValueChanged when its value really
        // changes.
        garageMusicToggle.isOn = this.als.PlayMusicInGarage;
        soundEffectsToggle.isOn = als.sfx;
        HydraulicSoundsToggle.isOn = als.hydraulicSound;
    }

    public void HydraulicSoundActive(bool val)
    {
        this.als.hydraulicSound = val;
    }

    public void SoundActive(bool val)
    {
        // Sound effects are also switched through AudioManager's static flag; the other two
        // toggles only change the stored setting.
        AudioManager.isEnabledSfx = val;
        this.als.sfx = val;
    }

    public void GarageMusicActive(bool val)
    {
        this.als.PlayMusicInGarage = val;
    }
}
