/*
 * A click dims the button to 40% alpha and stops it receiving raycasts, so it cannot be clicked
 * again. Invoke restores it after delayTime seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class DelayedButton : MonoBehaviour, IPointerClickHandler
{
    public CanvasGroup canvasGroup;
    public float delayTime = 5;

    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("click");
        DeactivateButton();
    }

    public void ActivateButton()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }

    public void DeactivateButton()
    {
        canvasGroup.alpha = 0.4f;
        canvasGroup.blocksRaycasts = false;
        // The name is resolved as a string; with the default delayTime of 5, the button is back
        // after 5 seconds.
        Invoke("ActivateButton", delayTime);
    }
}
