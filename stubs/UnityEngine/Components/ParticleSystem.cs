// Stand-in for UnityEngine.ParticleSystem (Unity engine): play state and emission settings kept as plain values; no particles are made.
namespace UnityEngine
{
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

    public sealed class ParticleSystem : Component
    {
        [SerializeField] bool m_EmissionEnabled = true;
        [SerializeField] MinMaxCurve m_RateOverTime = new MinMaxCurve(10f);
        [SerializeField] bool m_PlayOnAwake = true;
        bool playing;

        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }

        /// <summary>The emission settings; a copy whose setters write back into this system, as in Unity.</summary>
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            playing = true;
            if (withChildren) foreach (var child in GetComponentsInChildren<ParticleSystem>()) child.playing = true;
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            playing = false;
            if (withChildren) foreach (var child in GetComponentsInChildren<ParticleSystem>(true)) child.playing = false;
        }

        void Awake()
        {
            if (m_PlayOnAwake) playing = true;
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled
            {
                get { return system.m_EmissionEnabled; }
                set { system.m_EmissionEnabled = value; }
            }

            public MinMaxCurve rateOverTime
            {
                get { return system.m_RateOverTime; }
                set { system.m_RateOverTime = value; }
            }

            /// <summary>The old name of rateOverTime.</summary>
            public MinMaxCurve rate
            {
                get { return system.m_RateOverTime; }
                set { system.m_RateOverTime = value; }
            }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                mode = ParticleSystemCurveMode.Constant;
                constantMin = 0f;
                constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                mode = ParticleSystemCurveMode.TwoConstants;
                constantMin = min;
                constantMax = max;
            }

            public ParticleSystemCurveMode mode { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }

            /// <summary>The single value of a constant curve (Unity keeps it as constantMax).</summary>
            public float constant { get { return constantMax; } set { constantMax = value; } }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
    }
}
