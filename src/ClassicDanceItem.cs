/*
 * A dance prompt that slides from its start to its end position while it is listed in the dialog's
 * SpawnedButtonsArray. If it reaches the end, it counts as a miss and shrinks away. If clicked, it
 * reports a score from its distance to midTransform and plays a push animation. Its tweens carry
 * the object's instance ID, so starting a new animation kills the running one. isBusy stays true
 * from Spwan until the current animation ends.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ClassicDanceItem : MonoBehaviour, IPointerClickHandler
{
    public DanceMoves move;

    public Transform startTransform;

    public Transform midTransform;

    public Transform endTransform;

    [SerializeField]
    private GameplayDanceDialog danceDialog;

    public float durationStart = 0.8f;
    public float durationPush = 1f;
    public float maxDist = 0.085f;
    public float itemMaxScale;

    /// <summary>
    /// Set in OnEnable, so the object must have been enabled before Spwan or PushAnimation use it.
    /// </summary>
    private CanvasGroup canvasGroup;

    public bool isBusy = false;

    public void OnEnable()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public float CalculateDistanceToCenter()
    {
        // This is a squared distance, so maxDist is measured in squared units too.
        float dist = Vector3.SqrMagnitude(midTransform.position - transform.position);

        return dist;
    }

    public int GetPersentage()
    {
        float dist = CalculateDistanceToCenter();
        float percente = dist / maxDist;
        float distancePercent = percente * 100;

        // Example: a squared distance of 0.0425 with maxDist 0.085 gives 100 - 50 = 50. Twice
        // maxDist gives -100, so the score can be negative. The cast truncates toward zero.
        return 100 - (int)distancePercent;
    }

    public void Spwan()
    {
        // Stops any tween left from a previous use before the item is reused.
        DOTween.Kill(gameObject.GetInstanceID());

        danceDialog.SpawnedButtonsArray.Add(this);
        transform.localPosition = startTransform.localPosition;
        isBusy = true;
        canvasGroup.blocksRaycasts = true;
        canvasGroup.alpha = 1;
        transform.localScale = Vector3.one;


        transform.DOLocalMove(endTransform.localPosition, durationStart, false).SetId(gameObject.GetInstanceID())
        .OnComplete(delegate ()
        {
            // Runs only if the move finishes; a click kills the move tween first, so no miss is
            // reported.
            Miss();

            transform.DOScale(new Vector3(0f, 0f, 0f), 0.5f).SetId(gameObject.GetInstanceID());


        });
    }

    public void Miss()
    {
        // The item leaves the dialog's list before the dialog is told about the miss.
        danceDialog.SpawnedButtonsArray.Remove(this);
        danceDialog.Miss();
        isBusy = false;
    }

    public void PushAnimation()
    {
        DOTween.Kill(gameObject.GetInstanceID());

        canvasGroup.blocksRaycasts = false;

        transform.DOScale(1.2f, 0.1f).SetId(gameObject.GetInstanceID()).OnComplete(delegate ()
        {
            // This inner tween carries no ID, so DOTween.Kill with the object's ID does not stop
            // it.
            transform.DOScale(0f, 0.2f).OnComplete(delegate ()
            {
                isBusy = false;
            });
        });
    }

    public void MissSkipAnimation()
    {
        DOTween.Kill(gameObject.GetInstanceID());

        // This neither removes the item from SpawnedButtonsArray nor reports a miss; only isBusy
        // is cleared when the tween ends.
        transform.DOLocalMoveY(-84f, 0.7f, false).SetId(gameObject.GetInstanceID()).OnComplete(delegate ()
        {
            isBusy = false;
        });
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The score is the item's distance to the middle, as for a pressed move button.
        danceDialog.Hit(GetPersentage(), transform);
        PushAnimation();
    }
}
