/*
 * On click, pulses the scale to 1.1 and back through a two-loop yoyo, then passes its dance move
 * to the dialog.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class ClassicDanceMoveButton : MonoBehaviour, IPointerClickHandler
{
    public DanceMoves move;

    public GameplayDanceDialog dialog;

    public void PushAnimation()
    {
        transform.DOScale(1.1f, 0.5f).SetLoops(2, LoopType.Yoyo);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        PushAnimation();

        dialog.PlayerPushButton(move);
    }
}
