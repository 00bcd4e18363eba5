/*
 * A clickable list entry that shows a track id and name; when clicked, it asks the shared
 * MusicManager to play the track with that id.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MusicButtonView : MonoBehaviour, IPointerClickHandler
{
    public  int id;
    [SerializeField] private Text labelId;
    [SerializeField] private Text labelName;


    public void SetIdAndText(int id,  string text)
    {
        this.id = id;
        labelId.text = id.ToString();
        labelName.text = text;
        gameObject.name = id.ToString();
    }

    #region IPointerClickHandler

    public void OnPointerClick(PointerEventData eventData)
    {
        MusicManager.ins.PlayMusic(id);
    }

    #endregion
}
