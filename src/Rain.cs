/*
 * Controls a rain particle system. The emission rate is rewritten in every Update from Rate times
 * RateMultiplier, so both can change at runtime. A colour change rebuilds the particles' start
 * colour as a gradient of that colour, with alpha going from Visibility.x to Visibility.y percent.
 */
using Cinemachine;
using UnityEngine;

namespace Taste
{
	public class Rain : MonoBehaviour
	{
        [field: SerializeField] public ParticleSystem RainParticles { get; private set; }
        [field: SerializeField] public bool PlayOnStart { get; private set; }
        [field: SerializeField, Range(0, 100)] public float Rate { get; private set; } = 100f;
        [field: SerializeField] public float RateMultiplier { get; private set; } = 1f;
        [field: SerializeField] public Vector2 Visibility { get; private set; }
        [field: SerializeField] public Color Color { get; private set; }

        void Start()
        {
            if (PlayOnStart)
                StartRain();

            // This always applies blue on Start and overwrites the serialized Color; the
            // parameterless ChangeColor reapplies whatever Color currently holds.
            ChangeColor(Color.blue);
        }

        void Update()
        {
            var emission = RainParticles.emission;
            // For example, Rate 100 with RateMultiplier 0.5 gives 50 particles per second.
            emission.rateOverTime = Rate * RateMultiplier;
        }

        public void StartRain()
        {
            RainParticles.Play();
        }

        public void StopRain()
        {
            // Stops new drops while letting existing ones finish falling, and the true argument
            // also stops child systems.
            RainParticles.Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }

        public void ChangeColor()
        {
            ChangeColor(Color);
        }

        public void ChangeColor(Color color)
        {
            Color = color;
            
            var particleColor = RainParticles.main;
            
            var gradient = new Gradient();
            // Visibility is given in percent, so (20, 80) yields alpha keys of 0.2 and 0.8.
            gradient.SetKeys(
                new GradientColorKey[] { new GradientColorKey(Color, 0.0f), new GradientColorKey(Color, 1.0f) },
                new GradientAlphaKey[] { new GradientAlphaKey(Visibility.x / 100, 0.0f), new GradientAlphaKey(Visibility.y / 100, 1.0f) }
            );

            // In RandomColor mode each particle takes a random point on the gradient at spawn, so
            // alpha varies from drop to drop within the Visibility range rather than over each
            // drop's lifetime.
            particleColor.startColor = new ParticleSystem.MinMaxGradient(gradient)
            {
                mode = ParticleSystemGradientMode.RandomColor
            };
        }
    }
}
