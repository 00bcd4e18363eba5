// Stand-in for DG.Tweening (DOTween plugin): the Transform and Material shortcuts (DOLocalMove, DOLocalRotate, DOScale, DOColor).
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            var t = DOTween.Vectors(() => target.localPosition, v => target.localPosition = snapping ? Snap(v) : v, endValue, duration);
            t.target = target;
            return TweenManager.Add(t);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return MoveAxis(target, 1, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return MoveAxis(target, 2, endValue, duration, snapping);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return TweenManager.Add(new RotationTweener(target, endValue, duration, mode));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var t = DOTween.Vectors(() => target.localScale, v => target.localScale = v, endValue, duration);
            t.target = target;
            return TweenManager.Add(t);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Tweens a named colour property of the material (e.g. "_TintColor").</summary>
        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            var t = DOTween.Colors(() => target.GetColor(property), c => target.SetColor(property, c), endValue, duration);
            t.target = target;
            return TweenManager.Add(t);
        }

        /// <summary>Tweens one axis of the local position; the other two keep whatever they hold each frame.</summary>
        static Tweener MoveAxis(Transform target, int axis, float endValue, float duration, bool snapping)
        {
            var t = DOTween.Floats(() => target.localPosition[axis], v =>
            {
                var p = target.localPosition;
                p[axis] = snapping ? Mathf.Round(v) : v;
                target.localPosition = p;
            }, endValue, duration);
            t.target = target;
            return TweenManager.Add(t);
        }

        static Vector3 Snap(Vector3 v) { return new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)); }
    }
}
