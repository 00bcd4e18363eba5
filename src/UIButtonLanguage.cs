/*
 * When clicked, passes the language code set in the Inspector to LocalizationManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButtonLanguage : MonoBehaviour, IPointerClickHandler
{
    public string languageCode;

    public void OnPointerClick(PointerEventData eventData)
    {
        LocalizationManager.ins.SelectLanguage(languageCode);
    }
}
