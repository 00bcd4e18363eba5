// Stand-in for DG.Tweening (DOTween plugin): the manager that advances every live tween once per engine frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static int lastFrame = -1;
        static float lastClock;

        internal static T Add<T>(T tween) where T : Tween
        {
            DropIfEngineReset();
            tweens.Add(tween);
            // EngineLoop.Reset clears the frame event, so the handler is hooked again on every new tween.
            EngineLoop.FrameUpdated -= Update;
            EngineLoop.FrameUpdated += Update;
            return tween;
        }

        /// <summary>Tweens created while this runs (in an OnComplete) get their first update next frame.</summary>
        static void Update()
        {
            lastFrame = Time.frameCount;
            lastClock = Time.unscaledTime;
            float dt = Time.deltaTime * DOTween.timeScale;
            foreach (var t in tweens.ToArray()) t.Update(dt);
            tweens.RemoveAll(t => t.killed);
        }

        /// <summary>After EngineLoop.Reset (the handler was dropped or the clock went back) the tweens of the old run are discarded.</summary>
        static void DropIfEngineReset()
        {
            if (tweens.Count == 0 || lastFrame < 0) return;
            if (Time.frameCount - lastFrame > 1 || Time.unscaledTime < lastClock) tweens.Clear();
        }

        internal static int Kill(object targetOrId, bool complete)
        {
            if (targetOrId == null) return 0;
            int count = 0;
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (!Equals(targetOrId, t.id) && !ReferenceEquals(targetOrId, t.target)) continue;
                t.KillNow(complete);
                count++;
            }
            tweens.RemoveAll(t => t.killed);
            return count;
        }
    }
}
