/*
 * Click handler that skips to the next or previous track through MusicManager, chosen by the next
 * flag set on each button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlayerNextPreviousButton : MonoBehaviour, IPointerClickHandler {

	public bool next;

	public void OnPointerClick(PointerEventData eventData)
	{
		if (next)
		{
			MusicManager.ins.PlayNext();
		}
		else
		{
			MusicManager.ins.PlayPrevious();
		}
	}

}
