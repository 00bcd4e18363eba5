/*
 * Enables the reflection probe when the realtime-reflections quality setting is 1 and disables it
 * at 0, both at Awake and on each OnChangeGraphicsSettings event.
 */
using UnityEngine;

public class RealtimeReflectionsActivator : MonoBehaviour {

    public ReflectionProbe reflectionProbe;

    ISettingsAssistant _settingsAssistant;

    private void Awake() {
        _settingsAssistant = AssistantLocator.Get<ISettingsAssistant>();

        GameManager.ins.OnChangeGraphicsSettings += OnChangeGraphicSettings;
        OnChangeGraphicSettings();
    }
    public void OnDestroy() {
        GameManager.ins.OnChangeGraphicsSettings -= OnChangeGraphicSettings;
    }

    public void OnChangeGraphicSettings() {
        // Any other value leaves the probe's enabled state unchanged.
        if (_settingsAssistant.QualityRealtimeReflections == 0) {
            reflectionProbe.enabled = false;
        } else if (_settingsAssistant.QualityRealtimeReflections == 1) {
            reflectionProbe.enabled = true;
        }
    }
}
