/*
 * A click on this UI element asks the tuning details dialog to switch to the state set on the
 * button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChangeDetailsTuningStateButton : MonoBehaviour, IPointerClickHandler
{
    public TuningDetailsDialog dialog;
    public TuningDetailStates state;


    public void OnPointerClick(PointerEventData eventData)
    {
        dialog.ChangeState(state);
    }
}
