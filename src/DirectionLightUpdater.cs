/*
 * Keeps the attached Light's shadow mode in step with the stored shadow quality: it is applied
 * once in Awake and again on each GameManager graphics-settings change, and the handler
 * unsubscribes on destroy.
 */
using UnityEngine;

public class DirectionLightUpdater : MonoBehaviour
{
    Light light;

    ISettingsAssistant _settingsAssistant;

    private void Awake()
    {
        light = GetComponent<Light>();
        _settingsAssistant = AssistantLocator.Get<ISettingsAssistant>();

        GameManager.ins.OnChangeGraphicsSettings += OnChangeGraphicSettings;
        OnChangeGraphicSettings();
    }

    public void OnDestroy()
    {
        GameManager.ins.OnChangeGraphicsSettings -= OnChangeGraphicSettings;
    }

    public void OnChangeGraphicSettings()
    {
        if (light != null)
        {
            // The cast needs QualityShadows to hold a LightShadows value: 0 None, 1 Hard, 2 Soft.
            light.shadows = (LightShadows)_settingsAssistant.QualityShadows;
        }
    }
}
