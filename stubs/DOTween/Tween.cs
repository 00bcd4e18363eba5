// Stand-in for DG.Tweening (DOTween plugin): a tween's timing (delay, easing, loops, speed-based duration) and the values it writes.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.Unset;
        internal bool isSpeedBased;
        internal TweenCallback onComplete;
        internal bool started;
        internal bool killed;
        float delayElapsed;
        float elapsed;

        /// <summary>Reads the start value (the getter) on the first update after the delay.</summary>
        protected abstract void Startup();

        /// <summary>Writes the value at <paramref name="position"/>: 0 is the start, 1 the end, n the start plus n changes.</summary>
        protected abstract void Apply(float position);

        /// <summary>Size of the change, which a speed-based tween divides by its speed.</summary>
        protected abstract float Distance();

        /// <summary>A tween whose Unity target was destroyed stops silently.</summary>
        bool TargetGone()
        {
            var obj = target as UnityEngine.Object;
            return !ReferenceEquals(obj, null) && obj == null;
        }

        internal void Update(float dt)
        {
            if (killed) return;
            if (TargetGone()) { killed = true; return; }
            if (!started)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                if (!Begin()) return;
            }
            elapsed += dt;
            if (loops >= 0 && elapsed >= duration * loops) { Finish(); return; }
            if (duration <= 0f) { Write(Position(0, 1f)); return; }
            int loop = (int)(elapsed / duration);
            Write(Position(loop, (elapsed - loop * duration) / duration));
        }

        bool Begin()
        {
            started = true;
            try { Startup(); }
            catch (Exception e) { Fail(e); return false; }
            if (isSpeedBased) duration = duration > 0f ? Distance() / duration : 0f;
            return true;
        }

        float Position(int loop, float t)
        {
            switch (loopType)
            {
                case LoopType.Yoyo: return EaseCurves.Evaluate(easeType, loop % 2 == 0 ? t : 1f - t);
                case LoopType.Incremental: return loop + EaseCurves.Evaluate(easeType, t);
                default: return EaseCurves.Evaluate(easeType, t);
            }
        }

        void Write(float position)
        {
            try { Apply(position); }
            catch (Exception e) { Fail(e); }
        }

        /// <summary>Like DOTween's safe mode: a tween whose getter or setter throws is killed and the error logged.</summary>
        void Fail(Exception e)
        {
            killed = true;
            Debug.LogWarning("DOTween: a tween was killed because its getter or setter threw: " + e.Message);
        }

        /// <summary>Sets the exact end value, kills the tween and fires OnComplete.</summary>
        void Finish()
        {
            Write(Position(loops - 1, 1f));
            if (killed) return;
            killed = true;
            if (onComplete == null) return;
            try { onComplete(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Kills the tween; with <paramref name="complete"/> it first jumps to the end and fires OnComplete (not for infinite loops).</summary>
        internal void KillNow(bool complete)
        {
            if (killed) return;
            if (complete && loops >= 0 && !TargetGone() && (started || Begin()))
            {
                Finish();
                return;
            }
            killed = true;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    /// <summary>Moves a value of type T from the getter's value to an end value, writing it through the setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T endValue;
        readonly Func<T, T, T> subtract;
        readonly Func<T, T, float, T> step;
        readonly Func<T, float> size;
        T start;
        T change;

        public ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, T> subtract, Func<T, T, float, T> step, Func<T, float> size)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.subtract = subtract;
            this.step = step;
            this.size = size;
        }

        protected override void Startup()
        {
            start = getter();
            change = subtract(endValue, start);
        }

        protected override void Apply(float position) { setter(step(start, change, position)); }

        protected override float Distance() { return size(change); }
    }

    /// <summary>Turns a transform's local rotation through Euler angles, as DOLocalRotate does for each RotateMode.</summary>
    internal sealed class RotationTweener : Tweener
    {
        readonly Transform transform;
        readonly Vector3 endValue;
        readonly RotateMode mode;
        Quaternion startRotation;
        Vector3 start;
        Vector3 change;

        public RotationTweener(Transform transform, Vector3 endValue, float duration, RotateMode mode)
        {
            this.transform = transform;
            this.endValue = endValue;
            this.duration = duration;
            this.mode = mode;
            target = transform;
        }

        protected override void Startup()
        {
            startRotation = transform.localRotation;
            start = transform.localEulerAngles;
            switch (mode)
            {
                case RotateMode.Fast:
                    change = new Vector3(Mathf.DeltaAngle(start.x, endValue.x), Mathf.DeltaAngle(start.y, endValue.y), Mathf.DeltaAngle(start.z, endValue.z));
                    break;
                case RotateMode.FastBeyond360:
                    change = endValue - start;
                    break;
                default:
                    change = endValue;
                    break;
            }
        }

        protected override void Apply(float position)
        {
            var angles = change * position;
            switch (mode)
            {
                case RotateMode.LocalAxisAdd:
                    transform.localRotation = startRotation * Quaternion.Euler(angles);
                    break;
                case RotateMode.WorldAxisAdd:
                    var parent = transform.parent == null ? Quaternion.identity : transform.parent.rotation;
                    var world = Quaternion.Euler(angles) * (parent * startRotation);
                    transform.localRotation = Quaternion.Inverse(parent) * world;
                    break;
                default:
                    transform.localRotation = Quaternion.Euler(start + angles);
                    break;
            }
        }

        protected override float Distance() { return change.magnitude; }
    }
}
