using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// An on-screen button that emulates a key: it holds the virtual button named after its KeyCode
/// while pressed, which the suspension controllers and the car read like the key itself.
/// </summary>
public class EmulButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public KeyCode key;

    private bool _pressed;

    public void OnPointerDown(PointerEventData eventData)
    {
        _pressed = true;
        CrossPlatformInputManager.SetButtonDown(key.ToString());
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Release();
    }

    /// <summary>
    /// A button hidden while held is released, so the key does not stay down.
    /// </summary>
    private void OnDisable()
    {
        Release();
    }

    private void Release()
    {
        if (_pressed)
        {
            _pressed = false;
            CrossPlatformInputManager.SetButtonUp(key.ToString());
        }
    }
}
