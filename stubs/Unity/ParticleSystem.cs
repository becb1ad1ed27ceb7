// Stand-in for the Unity engine (UnityEngine): a particle system's emission state, rate and start colour.
// No particles are drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private MinMaxCurve rateOverTime;
        private MinMaxGradient startColor;

        public bool isEmitting { get; private set; }
        public EmissionModule emission => new(this);
        public MainModule main => new(this);

        public void Play() => isEmitting = true;

        /// <summary>
        /// Both arguments are ignored in this stub, which only clears the emitting flag; in Unity,
        /// withChildren set to true also stops the child particle systems.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => isEmitting = false;

        /// <summary>
        /// A handle: writing a copy writes the system.
        /// </summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) => this.system = system;

            public MinMaxCurve rateOverTime
            {
                get => system.rateOverTime;
                set => system.rateOverTime = value;
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) => this.system = system;

            public MinMaxGradient startColor
            {
                get => system.startColor;
                set => system.startColor = value;
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public static implicit operator MinMaxCurve(float constant) => new() { constant = constant };
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Gradient gradient)
            {
                this.gradient = gradient;
                mode = ParticleSystemGradientMode.Gradient;
            }

            public Gradient gradient { get; set; }
            public ParticleSystemGradientMode mode { get; set; }
        }
    }

    public enum ParticleSystemGradientMode
    {
        Gradient,
        RandomColor
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmitting
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; private set; } = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys { get; private set; } = new GradientAlphaKey[0];

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }
}
