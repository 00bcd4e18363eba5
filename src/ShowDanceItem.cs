/*
 * One tappable target in the dance event: Spwan grows it from zero to itemMaxScale, then shrinks
 * it back and reports a miss if it is not touched, while a click reports a hit scored by its
 * current size and plays a fade-out. isBusy is true from the spawn until the miss or the push
 * animation ends.
 */
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine;
/// <summary>
/// Item for dance event
/// </summary>
public class ShowDanceItem : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private GameplayDanceDialog danceDialog;
    public float itemMaxScale;

    private CanvasGroup canvasGroup;
    public bool isBusy = false;

    private float durationEnd = 1, durationStart = 0.8f, durationPush = 1;

    public void OnEnable()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Spawn item on target pos.
    /// </summary>
    public void Spwan()
    {
        isBusy = true;
        canvasGroup.blocksRaycasts = true;
        canvasGroup.alpha = 1;
        transform.localScale = Vector3.zero;

        transform.DOScale(new Vector3(itemMaxScale, itemMaxScale, itemMaxScale), durationStart)
            .OnComplete(() =>
             {
                 // Both tweens carry the instance ID, so PushAnimation can kill them and stop the
                 // pending Miss after a hit.
                 transform.DOScale(new Vector3(0, 0, 0), durationEnd).OnComplete(Miss).SetId(gameObject.GetInstanceID());
             })
             .SetId(gameObject.GetInstanceID());
    }
    /// <summary>
    /// Miss, not till item
    /// </summary>
     public void Miss()
     {
         danceDialog.Miss();
         isBusy = false;
     }
    /// <summary>
    /// Push with animatiom
    /// </summary>
    public void PushAnimation()
    {
        DOTween.Kill(gameObject.GetInstanceID());
        // Turning off raycasts stops a second click during the push animation.
        canvasGroup.blocksRaycasts = false;

        //Скрытие обьекта.
        DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 0, durationPush);
        transform.DOScale(new Vector3(2, 2, 2), durationPush).OnComplete(() =>
        {
            isBusy = false;
        });
    }
    /// <summary>
    /// Progress on click
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        // The score is the current size as a percent of itemMaxScale, e.g. scale 0.6 with a max of
        // 1.2 gives 50; it peaks at 100 at full size.
        danceDialog.Hit((int)(transform.localScale.x*100/itemMaxScale), transform);
        PushAnimation();
    

    }
}
