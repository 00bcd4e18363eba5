// Stand-in for DG.Tweening (DOTween plugin): the easing formulas, mapping elapsed fraction 0..1 to progress.
using System;

namespace DG.Tweening
{
    internal static class EaseCurves
    {
        /// <summary>
        /// This value is fixed here, whereas DOTween takes the Back overshoot, and the Elastic
        /// amplitude and period, from each tween's SetEase arguments, so Back and Elastic curves
        /// can differ from DOTween's.
        /// </summary>
        const float BackOvershoot = 1.70158f;

        /// <summary>
        /// An Ease with no case here, such as a Flash ease or a custom curve, gets OutQuad, whereas
        /// DOTween computes those itself.
        /// </summary>
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case Ease.InQuad: return In(t, 2);
                case Ease.OutQuad: return Out(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return t <= 0f ? 0f : Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - Pow(2f, -10f * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    return t < 0.5f ? Pow(2f, 20f * t - 10f) / 2f : (2f - Pow(2f, -20f * t + 10f)) / 2f;
                case Ease.InCirc: return 1f - Sqrt(1f - t * t);
                case Ease.OutCirc: return Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc:
                    return t < 0.5f ? (1f - Sqrt(1f - 4f * t * t)) / 2f : (Sqrt(1f - Pow(-2f * t + 2f, 2f)) + 1f) / 2f;
                case Ease.InElastic:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    return -Pow(2f, 10f * t - 10f) * (float)Math.Sin((t * 10f - 10.75f) * (2 * Math.PI / 3));
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    return Pow(2f, -10f * t) * (float)Math.Sin((t * 10f - 0.75f) * (2 * Math.PI / 3)) + 1f;
                case Ease.InOutElastic:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    var s = (float)Math.Sin((20f * t - 11.125f) * (2 * Math.PI / 4.5));
                    return t < 0.5f ? -(Pow(2f, 20f * t - 10f) * s) / 2f : Pow(2f, -20f * t + 10f) * s / 2f + 1f;
                case Ease.InBack: return (BackOvershoot + 1f) * t * t * t - BackOvershoot * t * t;
                case Ease.OutBack:
                {
                    var u = t - 1f;
                    return 1f + (BackOvershoot + 1f) * u * u * u + BackOvershoot * u * u;
                }
                case Ease.InOutBack:
                {
                    const float c = BackOvershoot * 1.525f;
                    return t < 0.5f
                        ? (Pow(2f * t, 2f) * ((c + 1f) * 2f * t - c)) / 2f
                        : (Pow(2f * t - 2f, 2f) * ((c + 1f) * (t * 2f - 2f) + c) + 2f) / 2f;
                }
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
                default: return Out(t, 2); // Unset: DOTween's default ease is OutQuad
            }
        }

        static float In(float t, int n) { return Pow(t, n); }

        static float Out(float t, int n) { return 1f - Pow(1f - t, n); }

        static float InOut(float t, int n) { return t < 0.5f ? Pow(2f, n - 1) * Pow(t, n) : 1f - Pow(-2f * t + 2f, n) / 2f; }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }

        static float Pow(float a, float b) { return (float)Math.Pow(a, b); }

        static float Sqrt(float a) { return (float)Math.Sqrt(Math.Max(0f, a)); }
    }
}
