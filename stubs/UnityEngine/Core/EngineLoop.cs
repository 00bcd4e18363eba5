// Stand-in for Unity's player loop (Unity engine): the frame the host steps, message calls by name, Invoke, coroutines and end-of-frame Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        class Invocation { public MonoBehaviour target; public string method; public float at; public float repeat; }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();

        /// <summary>True while a frame runs; a scene load asked for then waits for the frame's end.</summary>
        public static bool InFrame { get; private set; }

        /// <summary>Raised once a frame after Update and the coroutines, before LateUpdate and OnGUI (tweens and audio advance here).</summary>
        public static event Action FrameUpdated;

        /// <summary>Runs one frame that lasts <paramref name="realDelta"/> seconds of real time.</summary>
        public static void Step(float realDelta)
        {
            InFrame = true;
            try
            {
                Time.Advance(realDelta);
                Input.BeginFrame();
                RunStarts();
                // FixedUpdate runs exactly once in every Step, whatever fixedDeltaTime holds.
                // Unity runs it as many times as the fixed timestep fits into the frame, which can
                // be zero times or several.
                ForEachBehaviour("FixedUpdate");
                RunCoroutines(c => c.waitingOn is WaitForFixedUpdate);
                ForEachBehaviour("Update");
                RunInvokes();
                RunCoroutines(IsDue);
                FrameUpdated?.Invoke();
                ForEachBehaviour("LateUpdate");
                ForEachBehaviour("OnGUI");
                RunCoroutines(c => c.waitingOn is WaitForEndOfFrame);
                RunDestroys();
            }
            finally
            {
                InFrame = false;
                Input.EndFrame();
            }
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>Steps frames of <paramref name="frameTime"/> seconds until <paramref name="seconds"/> have passed.</summary>
        public static void Run(float seconds, float frameTime = 1f / 30f)
        {
            for (float t = 0; t < seconds; t += frameTime) Step(frameTime);
        }

        /// <summary>Destroys every object, the kept ones too, and sets the clock back: a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.sceneObjects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            GameObject.sceneObjects.Clear();
            invokes.Clear();
            destroys.Clear();
            FrameUpdated = null;
            Time.Reset();
            PlayerPrefs.Reload();
            Resources.UnloadUnusedAssets();
            SceneManagement.SceneManager.Reset();
            Advertisements.Advertisement.Reset();
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (var go in GameObject.sceneObjects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToList())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && mb.enabledState && !mb.destroyed) yield return mb;
                }
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = LiveBehaviours().Where(b => !b.started).ToList();
                if (pending.Count == 0) return;
                foreach (var b in pending)
                {
                    if (b.started || !b.enabledState || b.destroyed) continue;
                    b.started = true;
                    SendMessage(b, "Start");
                }
            }
        }

        static void ForEachBehaviour(string message)
        {
            foreach (var b in LiveBehaviours().ToList())
                if (b.started && b.enabledState && !b.destroyed) SendMessage(b, message);
        }

        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == paramCount && !x.IsGenericMethodDefinition);
            methods[key] = m;
            return m;
        }

        /// <summary>Calls the named message method if the component has one, as Unity does; an exception is logged, not thrown.</summary>
        public static void SendMessage(Component c, string name, params object[] args)
        {
            var m = FindMethod(c.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                var result = m.Invoke(c, args.Length == 0 ? null : args);
                var routine = result as IEnumerator;
                var mb = c as MonoBehaviour;
                if (routine != null && mb != null && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, at = Time.time + time, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToList())
            {
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.at || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                // A method name the target lacks is skipped without a word, because SendMessage
                // returns on a missing method. Unity's Invoke logs an error for it.
                SendMessage(i.target, i.method);
            }
        }

        static bool IsDue(Coroutine c)
        {
            var w = c.waitingOn;
            if (w == null) return c.yieldFrame < Time.frameCount;
            var secs = w as WaitForSeconds;
            if (secs != null) return Time.time >= c.resumeAt;
            var real = w as WaitForSecondsRealtime;
            if (real != null) return Time.realtimeSinceStartup >= c.resumeAt;
            var custom = w as CustomYieldInstruction;
            if (custom != null) return !custom.keepWaiting;
            var other = w as Coroutine;
            if (other != null) return other.finished;
            var op = w as AsyncOperation;
            if (op != null) return op.isDone;
            if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) return false;
            return c.yieldFrame < Time.frameCount;
        }

        static void RunCoroutines(Func<Coroutine, bool> due)
        {
            foreach (var go in GameObject.sceneObjects.ToList())
                foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
                    foreach (var co in c.coroutines.ToList())
                        if (!co.finished && !c.destroyed && due(co)) Advance(co, null);
        }

        internal static void Advance(Coroutine co, object unused)
        {
            while (!co.finished)
            {
                if (co.stack.Count == 0) { Finish(co); return; }
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.finished) return;
                if (!moved) { co.stack.Pop(); continue; }
                var y = top.Current;
                var nested = y as IEnumerator;
                if (nested != null) { co.stack.Push(nested); continue; }
                co.waitingOn = y;
                co.yieldFrame = Time.frameCount;
                var secs = y as WaitForSeconds;
                if (secs != null) co.resumeAt = Time.time + secs.seconds;
                var real = y as WaitForSecondsRealtime;
                if (real != null) co.resumeAt = Time.realtimeSinceStartup + real.waitTime;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.finished = true;
            co.owner.coroutines.Remove(co);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add((obj, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (var d in destroys.ToList())
            {
                if (Time.time < d.at) continue;
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) GameObject.Deactivate(go);
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c, false);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                GameObject.sceneObjects.Remove(go);
                go.destroyed = true;
                return;
            }
            var comp = obj as Component;
            // Destroying a Transform is silently ignored here, whereas Unity refuses it with an
            // error.
            if (comp != null) { if (!(comp is Transform)) DestroyComponent(comp, true); return; }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool alone)
        {
            var b = c as Behaviour;
            if (alone && b != null && b.enabledState)
            {
                b.enabledState = false;
                SendMessage(b, "OnDisable");
            }
            var mb = c as MonoBehaviour;
            if (mb != null) mb.StopAllCoroutines();
            if (c.awoken && !c.gameObject.isAsset) SendMessage(c, "OnDestroy");
            c.destroyed = true;
            if (alone) c.gameObject.components.Remove(c);
            invokes.RemoveAll(i => i.target == (object)c);
        }
    }

    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        static float levelLoadTime;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// This reads a real stopwatch, so Step's realDelta never moves it and Reset never sets it
        /// back, while unscaledTime follows the stepped realDelta. In Unity the two move together.
        /// Here, frames stepped faster than real time leave WaitForSecondsRealtime unfinished.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void Advance(float realDelta)
        {
            frameCount++;
            unscaledDeltaTime = realDelta;
            unscaledTime += realDelta;
            // deltaTime has no cap here, so one long Step moves time by the full scaled realDelta.
            // Unity limits it to Time.maximumDeltaTime.
            deltaTime = realDelta * timeScale;
            time += deltaTime;
        }

        internal static void LevelLoaded() { levelLoadTime = time; }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = levelLoadTime = 0;
            timeScale = 1f;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float end;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; end = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < end; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// The operation is done from the start, so a coroutine that yields it goes on at the next
        /// check. Unity's operation is done only once its work completes.
        /// </summary>
        public bool isDone { get; internal set; } = true;
    }
}
