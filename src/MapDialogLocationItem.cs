/*
 * Shows one location on the map dialog and refreshes its name, preview, unlock level and lock
 * overlay whenever UIManager raises AnyChanged. A play request is forwarded to MapDialog together
 * with the unlock result.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class MapDialogLocationItem : MonoBehaviour
{
    public LocationData locationData;

    private ISettingsAssistant _settingsAssistant;
    public GameObject lockPanel;
    public Text locationNameText;
    public Text levelForOpenText;
    public MapDialog mapDialog;
    public RawImage locationImage;
    
    public void Awake()
    {
        _settingsAssistant = AssistantLocator.Get<ISettingsAssistant>();
        UIManager.ins.AnyChanged += UpdateView;
    }

    public void OnDestroy()
    {
        UIManager.ins.AnyChanged -= UpdateView;
    }

    public void UpdateView()
    {
        if (String.IsNullOrEmpty(locationData.locationID))
        {
            return;
        }
        lockPanel.SetActive(!IsOpened());

        locationImage.texture = locationData.GetImagePreview();

        levelForOpenText.text = string.Format("<color=#FF4858FF> {0} </color> LEVEL", locationData.levelForOpen);
        
        locationNameText.text = (Lean.Localization.LeanLocalization.GetTranslationText(locationData.locationName));
    }

    public bool IsOpened()
    {
        // Open when the settings assistant lists the location as opened or the player's level
        // reaches levelForOpen; for example, levelForOpen 5 at level 5 is open.
        return _settingsAssistant.IsOpenedLocation(locationData.locationID) || locationData.levelForOpen <= GameManager.ins.GetCurrentLevel();
    }

    public void PlayLocation()
    {
        mapDialog.PlayLocation(locationData,IsOpened());
    }

}
