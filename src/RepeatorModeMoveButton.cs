/*
 * On click, scales the button up to 1.1 and back over two half-second tweens, then passes its
 * DanceMoves value to the dialog.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class RepeatorModeMoveButton : MonoBehaviour, IPointerClickHandler {
    public DanceMoves move;
    public GameplayRepeatorDialog dialog;

    public void PushAnimation() {
        transform.DOScale(1.1f, 0.5f).SetLoops(2, LoopType.Yoyo);
    }

    public void OnPointerClick(PointerEventData eventData) {
        PushAnimation();
        dialog.PlayerPushButton(move);
    }

}
