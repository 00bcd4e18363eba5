// Stand-in for DG.Tweening (DOTween plugin): the static entry point that creates generic tweens and kills them by id or target.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Scales the time of every tween, on top of Time.timeScale.</summary>
        public static float timeScale = 1f;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Add(Floats(getter, setter, endValue, duration));
        }

        /// <summary>Tweens only the alpha of a colour; the other channels are read back each frame.</summary>
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return TweenManager.Add(Floats(() => getter().a, a =>
            {
                var c = getter();
                c.a = a;
                setter(c);
            }, endValue, duration));
        }

        /// <summary>Kills the tweens whose id or target is <paramref name="targetOrId"/>; with <paramref name="complete"/> they first jump to their end and fire OnComplete.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            return TweenManager.Kill(targetOrId, complete);
        }

        internal static ValueTweener<float> Floats(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new ValueTweener<float>(getter, setter, endValue, duration, (a, b) => a - b, (s, c, p) => s + c * p, c => System.Math.Abs(c));
        }

        internal static ValueTweener<Vector3> Vectors(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(getter, setter, endValue, duration, (a, b) => a - b, (s, c, p) => s + c * p, c => c.magnitude);
        }

        internal static ValueTweener<Color> Colors(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new ValueTweener<Color>(getter, setter, endValue, duration, (a, b) => a - b, (s, c, p) => s + c * p, c => ((Vector4)c).magnitude);
        }
    }
}
