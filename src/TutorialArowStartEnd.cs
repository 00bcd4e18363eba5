/*
 * Tweens the arrow's local position to the target's local position and back, looping forever by
 * default as a yoyo, with each leg lasting _duration seconds.
 */
using DG.Tweening;
using UnityEngine;

public class TutorialArowStartEnd : MonoBehaviour
{

	[SerializeField]
	private Transform _target;

	[SerializeField]
	private Transform _arrow;

	[SerializeField]
	private int _loops = -1;

	[SerializeField]
	private Ease _ease = Ease.Linear; 

	[SerializeField]
	private LoopType _loopType = LoopType.Yoyo;

	[SerializeField]
	private float _duration = 1f;

	public void Start()
	{
		// The target's local position is read once at Start, so later moves of the target are not
		// followed.
		_arrow.DOLocalMove(_target.localPosition, _duration).SetLoops(_loops, _loopType);
	}
}
