/*
 * A list entry for one game event. SetData keeps the event and shows its UID and location image.
 * Select stores the event as GameEventsManager's selected event and then opens
 * DanceSelectControlDialog, which relies on that selection.
 */
using __FentaLix__;
using UnityEngine;
using UnityEngine.UI;

public class DanceEventItem : MonoBehaviour
{
    public Text eventText;
    public Image eventImage;

    private BaseGameEvent danceEvent;

    public void SetData(BaseGameEvent eventData)
    {
        danceEvent = eventData;
        eventText.text = danceEvent.eventUID;
        eventImage.sprite = danceEvent.GetLocationImage();
    }

    public void Select()
    {
        GameEventsManager.ins.selectedEvent = danceEvent;
        ManagerLocator.Get<IDialogManager>().Open<DanceSelectControlDialog>(false, null);
    }
}
