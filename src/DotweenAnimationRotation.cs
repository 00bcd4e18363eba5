/*
 * Start records the starting angles. StartAnimation resets to them and tweens the local rotation
 * toward angles with the set loops, speed mode and delay. OnComplete calls StartAnimation again,
 * so the motion keeps repeating. With loops set to -1, DOTween loops forever and OnComplete never
 * fires.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Animation of rotating an object on the scene.
/// </summary>
public class DotweenAnimationRotation : MonoBehaviour
{
    public Vector3 angles;
    public float delay;
    public float duration = 1f;
    public RotateMode rotateMode = RotateMode.FastBeyond360;
    public int loops = 1;
    public LoopType looptype;
    private Vector3 startRotation;
    public bool speedBased;

    private void Start() {

        startRotation = transform.eulerAngles;

        StartAnimation();
    }

    public void StartAnimation() {

        // The reset uses world euler angles while the tween drives local rotation, and the two
        // only match when the parent is unrotated.
        transform.eulerAngles = startRotation;

        transform.DOLocalRotate(angles, duration, rotateMode).SetLoops(loops, looptype).SetSpeedBased(speedBased).SetDelay(delay).OnComplete(StartAnimation);
    }
}
