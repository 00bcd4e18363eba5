// Stand-in for UnityEngine.AudioClip, AudioSource, FFTWindow and AudioType (Unity engine): clips know their length; a source "plays" by moving its time with the frame loop and stops at the clip's end; no sound is made, each play is logged with the clip's name and length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FFTWindow { Rectangular = 0, BlackmanHarris = 5 }

    public enum AudioType
    {
        UNKNOWN = 0,
        MPEG = 13,
    }

    public sealed class AudioClip : Object
    {
        /// <summary>A blank, empty clip, as a placeholder asset holds.</summary>
        public AudioClip()
        {
            channels = 1;
            frequency = 44100;
        }

        /// <summary>Sample frames per channel.</summary>
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        /// <summary>Length in seconds.</summary>
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (channels <= 0) throw new ArgumentException("Number of channels must be greater than 0");
            if (frequency <= 0) throw new ArgumentException("Frequency must be greater than 0");
            return new AudioClip { name = name, samples = Math.Max(0, lengthSamples), channels = channels, frequency = frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        // Not serialized: a blank source has no clip.
        AudioClip m_Clip;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_Mute;
        [SerializeField] bool m_PlayOnAwake = true;
        float m_Time;
        bool playing;
        bool paused;
        int startFrame;
        // Seconds left of each one-shot still sounding.
        readonly List<float> oneShots = new List<float>();

        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if (ReferenceEquals(m_Clip, value)) return;
                Stop();
                m_Clip = value;
            }
        }

        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }

        /// <summary>Playback position in seconds, kept within the clip.</summary>
        public float time
        {
            get { return m_Time; }
            set { m_Time = m_Clip == null ? 0f : Mathf.Clamp(value, 0f, m_Clip.length); }
        }

        public bool isPlaying { get { return (playing && !paused) || oneShots.Count > 0; } }

        /// <summary>Starts the clip; a source already playing starts again from the beginning, a paused one resumes.</summary>
        public void Play()
        {
            if (!CanPlay()) return;
            Debug.Log("Plays '" + m_Clip.name + "' " + m_Clip.length.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " s");
            if (playing && !paused) m_Time = 0f;
            playing = true;
            paused = false;
            startFrame = Time.frameCount;
            Listen();
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            m_Time = 0f;
            oneShots.Clear();
            EngineLoop.FrameUpdated -= Tick;
        }

        public void Pause()
        {
            if (!playing) return;
            paused = true;
        }

        public void UnPause()
        {
            if (!playing || !paused) return;
            paused = false;
            startFrame = Time.frameCount;
            Listen();
        }

        /// <summary>Fills the array with the spectrum of what plays: silence here, so zeros.</summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            if (samples == null) throw new ArgumentNullException("samples");
            Array.Clear(samples, 0, samples.Length);
        }

        /// <summary>
        /// Fills the array with the output level: a clip holds no samples here, so a playing clip
        /// sounds a beat, two a second, each loud at its start and fading; silence otherwise.
        /// </summary>
        public void GetOutputData(float[] samples, int channel)
        {
            if (samples == null) throw new ArgumentNullException("samples");
            float beat = playing && !paused && !m_Mute ? m_Volume * Mathf.Exp(-10f * (m_Time * 2f % 1f)) : 0f;
            for (int i = 0; i < samples.Length; i++) samples[i] = beat;
        }

        bool CanPlay(bool needClip = true)
        {
            if (needClip && m_Clip == null) return false;
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return false;
            }
            return true;
        }

        void Listen()
        {
            EngineLoop.FrameUpdated -= Tick;
            EngineLoop.FrameUpdated += Tick;
        }

        void Tick()
        {
            if (destroyed) { EngineLoop.FrameUpdated -= Tick; return; }
            float dt = Time.unscaledDeltaTime;
            for (int i = oneShots.Count - 1; i >= 0; i--)
            {
                oneShots[i] -= dt;
                if (oneShots[i] <= 0f) oneShots.RemoveAt(i);
            }
            if (playing && !paused && m_Clip != null && Time.frameCount != startFrame)
            {
                float length = m_Clip.length;
                m_Time += dt * m_Pitch;
                if (m_Time >= length || m_Time < 0f)
                {
                    if (m_Loop && length > 0f) m_Time = ((m_Time % length) + length) % length;
                    else { playing = false; m_Time = 0f; }
                }
            }
            if ((!playing || paused) && oneShots.Count == 0) EngineLoop.FrameUpdated -= Tick;
        }

        void OnEnable()
        {
            if (m_PlayOnAwake && m_Clip != null) Play();
        }

        void OnDisable() { Stop(); }

        void OnDestroy() { Stop(); }
    }
}
