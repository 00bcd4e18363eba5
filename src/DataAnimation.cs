/*
 * Loops a DOTween animation that moves the object from startTransform to endTransform while it
 * grows from zero to middleScale and shrinks back.
 */
using UnityEngine;
using DG.Tweening;

public class DataAnimation : MonoBehaviour
{
    public float duration;
    public Transform startTransform, endTransform;
    public float middleScale = 1f;

    void Start()
    {
        PlayAnimation();
    }

    public void PlayAnimation()
    {
        transform.localPosition = startTransform.localPosition;
        transform.localScale = Vector3.zero;
        // OnComplete calls PlayAnimation again, so the loop never ends; with duration 2, growth
        // runs 0–1 s and shrinking 1–2 s.
        transform.DOLocalMove(endTransform.localPosition, duration).OnComplete(PlayAnimation);
        transform.DOScale(middleScale, duration / 2);
        transform.DOScale(0, duration / 2).SetDelay(duration / 2);
    }

}
