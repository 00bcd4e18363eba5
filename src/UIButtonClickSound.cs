/*
 * Plays AudioManager's button-click sound effect each time this object is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButtonClickSound : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        AudioManager.CreatePlayAudioObject(AudioManager.ins.sfxButtonClick, false, 1f, 1f);
    }
}
