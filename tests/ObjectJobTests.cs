using System.Linq;
using Taste;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Taste.Tests
{
    /// <summary>
    /// The jobs that run on one object of their own, each stepped by the engine stand-in.
    /// </summary>
    public class ObjectJobTests
    {
        public ObjectJobTests()
        {
            // xUnit creates a new instance for each test, so this reset runs before every test.
            Engine.Reset();
        }

        private static T Add<T>() where T : Component, new() => new GameObject(typeof(T).Name).AddComponent<T>();

        [Fact]
        public void ChangeNameCapitalisesTheFirstLetterAndFallsBackToYou()
        {
            var player = Add<Player>();
            // One frame starts the player before its name is changed.
            Engine.Step();

            // Only the first letter is upper-cased; both the empty string and null are expected to
            // fall back to You.
            player.ChangeName("alice");
            Assert.Equal("Alice", player.Name);
            player.ChangeName("a");
            Assert.Equal("A", player.Name);
            player.ChangeName("");
            Assert.Equal("You", player.Name);
            player.ChangeName(null);
            Assert.Equal("You", player.Name);
        }

        [Fact]
        public void ChangeStyleLeavesExactlyTheChosenFormActive()
        {
            var nexus = Add<NexusVisuals>();
            // Five forms, with only Normal active at first and CurrentForm pointing at it, so the
            // switch has a form to turn off.
            foreach (var form in new[] { "Normal", "WaterRuins", "Promenade", "RedCity", "GraveyardForest" })
            {
                var gameObject = new GameObject(form);
                gameObject.SetActive(form == "Normal");
                nexus.Set(form, gameObject);
            }
            nexus.Set("CurrentForm", nexus.Normal);
            Engine.Step();

            nexus.ChangeStyle(NexusStyle.RedCity);

            // After the switch, exactly the fourth form, RedCity, is expected to be active.
            Assert.Same(nexus.RedCity, nexus.CurrentForm);
            Assert.Equal(new[] { false, false, false, true, false },
                new[] { nexus.Normal, nexus.WaterRuins, nexus.Promenade, nexus.RedCity, nexus.GraveyardForest }.Select(x => x.activeSelf));
        }

        [Fact]
        public void RainAppliesRateAndVisibilityAndStops()
        {
            var particles = Add<ParticleSystem>();
            // A rate of 40 times a multiplier of 2 gives the 80 asserted, and visibility (20, 80)
            // is expected to appear as alpha keys 0.2 and 0.8, that is, divided by 100.
            var rain = particles.gameObject.AddComponent<Rain>()
                .Set("RainParticles", particles).Set("PlayOnStart", true).Set("Rate", 40f).Set("RateMultiplier", 2f)
                .Set("Visibility", new Vector2(20, 80));
            Engine.Step();

            Assert.True(particles.isEmitting);
            Assert.Equal(80f, particles.emission.rateOverTime.constant);
            var startColor = particles.main.startColor;
            Assert.Equal(ParticleSystemGradientMode.RandomColor, startColor.mode);
            Assert.Equal(new[] { 0.2f, 0.8f }, startColor.gradient.alphaKeys.Select(k => k.alpha));
            Assert.All(startColor.gradient.colorKeys, k => Assert.Equal(Color.blue, k.color));

            // The rate is expected to be applied again each frame: 10 times 2 gives 20 after the
            // next step.
            rain.Set("Rate", 10f);
            Engine.Step();
            Assert.Equal(20f, particles.emission.rateOverTime.constant);

            // Stopping is expected to take effect at once, without a frame.
            rain.StopRain();
            Assert.False(particles.isEmitting);
        }

        [Fact]
        public void ColorCycleAdvancesAndWrapsTheHue()
        {
            var sprite = Add<SpriteRenderer>();
            // The hue starts at 0.95; a 0.05 s step at speed 2 adds 0.1, giving 1.05, which is
            // expected to wrap to 0.05 while saturation and value stay the same.
            sprite.color = Color.HSVToRGB(0.95f, 0.5f, 0.8f);
            sprite.gameObject.AddComponent<ColorCycle>().Set("CycleSpeed", 2f);
            sprite.gameObject.GetComponent<ColorCycle>().Set("Sprite", sprite);

            Engine.Step(0.05f);

            Color.RGBToHSV(sprite.color, out var hue, out var saturation, out var value);
            Assert.Equal(0.05f, hue, 3);
            Assert.Equal(0.5f, saturation, 3);
            Assert.Equal(0.8f, value, 3);
        }

        [Fact]
        public void SkeletonDancesWithinTheRandomRange()
        {
            var animator = Add<Animator>();
            animator.gameObject.AddComponent<Skeleton>().Set("Animator", animator);

            Engine.Step();

            // The dance speed is random, so only its range of 0.2 to 0.8 is checked.
            Assert.InRange(animator.GetFloat("Dance Speed"), 0.2f, 0.8f);
        }

        [Fact]
        public void EscapeQuits()
        {
            Add<QuitGameOnKeypress>();
            var quit = false;
            // Application.quitting is a static event, so the handler is removed in finally to keep
            // it from firing in later tests.
            void OnQuit() => quit = true;
            Application.quitting += OnQuit;
            try
            {
                Engine.Step();
                // With no key pressed, the first step must not quit.
                Assert.False(quit);

                Engine.Press(KeyCode.Escape);
                Engine.Step();
                Assert.True(quit);
            }
            finally
            {
                Application.quitting -= OnQuit;
            }
        }
    }
}
