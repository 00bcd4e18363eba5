// Stand-in for UnityEngine.ParticleSystem (Unity engine): play state and emission settings kept as plain values; no particles are made.
namespace UnityEngine
{
    public enum ParticleSystemCurveMode { Constant = 0 }

    public sealed class ParticleSystem : Component
    {
        [SerializeField] MinMaxCurve m_RateOverTime = new MinMaxCurve(10f);
        [SerializeField] bool m_PlayOnAwake = true;
        bool playing;

        public bool isPlaying { get { return playing; } }

        /// <summary>The emission settings; a copy whose setters write back into this system, as in Unity.</summary>
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            playing = true;
            if (withChildren) foreach (var child in GetComponentsInChildren<ParticleSystem>()) child.playing = true;
        }

        void Awake()
        {
            if (m_PlayOnAwake) playing = true;
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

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

            public ParticleSystemCurveMode mode { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
        }
    }
}
