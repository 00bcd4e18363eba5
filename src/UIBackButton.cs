/*
 * Clicking this object asks the dialog manager to escape.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIBackButton : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        ManagerLocator.Get<IDialogManager>().Escape();
    }
}
