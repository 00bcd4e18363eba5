/*
 * Uses DOTween to spin the transform about local Z without end, one full turn per second at
 * constant speed.
 */
using DG.Tweening;
using UnityEngine;

public class SpinerAnimation : MonoBehaviour {
    public Transform animTransform;

	public void Start () {
        animTransform.DOLocalRotate(new Vector3(0, 0,360), 1, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
    }
}
