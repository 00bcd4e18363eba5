// Stand-in for UnityEngine.Animation, AnimationState and AnimationClip (Unity engine, legacy animation): states whose time runs with the frame loop and stop at the clip's end; nothing is animated.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        /// <summary>Length in seconds (read-only in Unity; settable here so a clip of a given length can be made).</summary>
        public float length { get; set; }
    }

    public sealed class AnimationState
    {
        internal bool playing;

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length { get { return clip == null ? 0f : clip.length; } }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        // Not serialized: a blank Animation has no clip.
        AnimationClip m_Clip;
        readonly List<AnimationState> states = new List<AnimationState>();

        /// <summary>The default clip; setting it adds a state of the clip's name.</summary>
        public AnimationClip clip
        {
            get { return m_Clip; }
            set
            {
                m_Clip = value;
                if (value != null && this[value.name] == null) AddClip(value, value.name);
            }
        }

        public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }

        public bool isPlaying { get { return states.Any(s => s.playing); } }

        public void AddClip(AnimationClip clip, string newName)
        {
            var old = this[newName];
            if (old != null) states.Remove(old);
            states.Add(new AnimationState(clip, newName));
        }

        /// <summary>Plays the default clip from its state's current time.</summary>
        public bool Play() { return m_Clip != null && Play(m_Clip.name); }

        /// <summary>Plays the named state from its current time and stops the others.</summary>
        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null || !isActiveAndEnabled) return false;
            foreach (var s in states) if (s != state) Halt(s);
            state.playing = true;
            EngineLoop.FrameUpdated -= Tick;
            EngineLoop.FrameUpdated += Tick;
            return true;
        }

        public void Stop()
        {
            foreach (var s in states) Halt(s);
            EngineLoop.FrameUpdated -= Tick;
        }

        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

        static void Halt(AnimationState s)
        {
            s.playing = false;
            s.time = 0f;
        }

        void Tick()
        {
            if (destroyed) { EngineLoop.FrameUpdated -= Tick; return; }
            foreach (var s in states)
            {
                if (!s.playing) continue;
                s.time += Time.deltaTime * s.speed;
                // Played once: the state stops when it runs off either end of the clip.
                if ((s.speed > 0f && s.time >= s.length) || (s.speed < 0f && s.time <= 0f)) Halt(s);
            }
            if (!isPlaying) EngineLoop.FrameUpdated -= Tick;
        }

        void OnDisable() { Stop(); }

        void OnDestroy() { Stop(); }
    }
}
