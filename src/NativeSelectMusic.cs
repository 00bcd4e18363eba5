/*
 * Makes a UI element open the Android audio chooser through the shared NativeMusicPicker instance
 * when it is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NativeSelectMusic : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        NativeMusicPicker.ins.ChooseAudioFile();
    }
}
