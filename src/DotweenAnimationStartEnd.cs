/*
 * Moves the object from its starting local position to target's local position. When the move
 * finishes, it starts nextAnimation or, if there is none, restarts itself. Components can be
 * chained this way, and a chain whose last link points back to the first runs as a cycle.
 * startOnAwake false lets a linked component wait until it is triggered.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Animation of moving an object on the scene.
/// </summary>
public class DotweenAnimationStartEnd : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public int loops = 1;
    public LoopType looptype;
    public Transform target;
    private Vector3 startPos;
    public DotweenAnimationStartEnd nextAnimation;
    public bool startOnAwake = true;

    private void Start() {

        // startPos is captured here, so a chained component must have run its Start before another
        // one triggers it.
        startPos = transform.localPosition;

        if(startOnAwake)
            StartAnimation();
    }

    public void StartAnimation()
    {
        transform.localPosition = startPos;

        // Target's local position is applied as this object's local position, so the endpoint
        // lines up only when both share the same parent.
        transform.DOLocalMove(target.transform.localPosition, duration).SetLoops(loops, looptype).SetDelay(delay).OnComplete(NextAnimationOrLoop);
    }

    public void NextAnimationOrLoop()
    {
        if(nextAnimation != null)
            nextAnimation.StartAnimation();
        else
            StartAnimation();
    }
}
