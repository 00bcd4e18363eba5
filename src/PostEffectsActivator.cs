/*
 * Turns the AmplifyColorEffect on or off to match the post-effects setting, both at Start and
 * whenever GameManager raises OnChangeGraphicsSettings.
 */
using UnityEngine;


public class PostEffectsActivator : MonoBehaviour {
    
    public AmplifyColorEffect colorPosteffect;

    ISettingsAssistant _settingsAssistant;
    
    public void Start() {
        _settingsAssistant = AssistantLocator.Get<ISettingsAssistant>();

        // Disabled first, then set straight away from the setting by PostEffects.
        colorPosteffect.enabled = false;

        PostEffects();
        GameManager.ins.OnChangeGraphicsSettings += PostEffects;
    }
    public void OnDestroy() {
        GameManager.ins.OnChangeGraphicsSettings -= PostEffects;
    }

    public void PostEffects() {
        colorPosteffect.enabled = _settingsAssistant.isEnabledPostEffects;

    }
}
