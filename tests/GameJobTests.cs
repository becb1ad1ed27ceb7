using System;
using System.IO;
using System.Linq;
using Cinemachine;
using Taste.Example;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

namespace Taste.Tests
{
    /// <summary>
    /// The puppet and level jobs, through the start's scenes and engine frames.
    /// </summary>
    public class GameJobTests : IDisposable
    {
        /// <summary>
        /// Kept so Dispose can restore the earlier writer; Console.Out is process-wide, so a
        /// StringWriter left in place would swallow the output of later tests.
        /// </summary>
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter log = new();

        /// <summary>
        /// SetOut must come before Game.Start, or lines logged during start-up would go to the real
        /// console where TakeLog cannot see them.
        /// </summary>
        public GameJobTests()
        {
            Console.SetOut(log);
            Game.Start();
        }

        public void Dispose() => Console.SetOut(console);

        private static PuppetController Puppet => Game.Puppet;
        private static Player Player => Game.Player;
        private static CoreDirector Core => Player.CoreDirector;
        /// <summary>
        /// Alpha of the transition curtain image, where 1 is fully covering and 0 is fully open, as
        /// CurtainFadesOrIsThereAtOnce asserts.
        /// </summary>
        private static float CurtainAlpha => Core.TransitionDirector.Curtain.color.a;
        private static CinemachineVirtualCameraBase LiveCamera => Game.LiveCamera;

        private static LevelDirector Level(string name) => Core.StageDirector.LevelDirectors[name];

        /// <summary>
        /// Builds the context the Player input handlers receive; the value stays zero for
        /// button-style actions.
        /// </summary>
        private static InputAction.CallbackContext Input(InputActionPhase phase, Vector2 value = default) => new(phase, value);

        /// <summary>
        /// Each Engine.Step is one frame; IdleTimeCountsFromTheLastInput expects 30 frames to give
        /// 0.5 s, which implies a default step of 1/60 s.
        /// </summary>
        private static void Wait(int frames)
        {
            for (var frame = 0; frame < frames; frame++)
                Engine.Step();
        }

        /// <summary>
        /// Puts the puppet somewhere, as a frame's move would, and runs that frame.
        /// </summary>
        private static void PlacePuppet(float x, float y)
        {
            Puppet.transform.position = new Vector2(x, y);
            Wait(1);
        }

        /// <summary>
        /// A body that is no puppet.
        /// </summary>
        private static GameObject AddCrate(float x)
        {
            // A Rigidbody2D with a default 1 by 1 BoxCollider2D, so it overlaps anything within
            // half a unit plus that collider's half size; it carries no puppet component, which
            // the trigger handlers must tolerate.
            var crate = new GameObject("Crate");
            crate.AddComponent<Rigidbody2D>();
            crate.AddComponent<BoxCollider2D>();
            crate.transform.position = new Vector2(x, 0);
            return crate;
        }

        private string[] TakeLog()
        {
            // Dropping empty entries keeps a trailing newline from adding a blank line, and
            // clearing the builder makes each call return only what was logged since the previous
            // call.
            var lines = log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            log.GetStringBuilder().Clear();
            return lines;
        }

        [Fact]
        public void BootRegistersHomeFollowsThePuppetAndFadesTheCurtainOpen()
        {
            // One frame runs the start-up, so Home is registered and its first camera is chosen.
            Wait(1);

            var home = Level("Home");
            Assert.Same(Core, home.CoreDirector);
            Assert.Same(home, home.Destinations[0].LevelDirector);
            Assert.Same(home.VirtualCameras[0], LiveCamera);
            Assert.Equal(10, LiveCamera.Priority);
            Assert.Same(Puppet.transform, LiveCamera.Follow);
            // After one frame the curtain has only begun to open, hence a range rather than 1; 30
            // more frames are expected to end the fade at exactly 0.
            Assert.InRange(CurtainAlpha, 0.9f, 0.99f);

            Wait(30);
            Assert.Equal(0f, CurtainAlpha);
        }

        [Fact]
        public void MovementUsesTheInputSignRunsFasterAndKeepsFacingOnRelease()
        {
            // Only the sign of the x axis is expected to count: 0.6 gives the full walk speed of
            // 2.5, while -0.2 on y is expected to give no vertical motion, and walking sets move
            // speed to 1.5.
            Player.InputMovement(Input(InputActionPhase.Performed, new Vector2(0.6f, -0.2f)));
            Wait(1);
            Assert.Equal(new Vector2(2.5f, 0), Puppet.Rigidbody2D.velocity);
            Assert.Equal(Vector2.right, Puppet.FacingDirection);
            Assert.Equal(1.5f, Puppet.Animator.GetFloat("Move Speed"));

            // With run held, input (-1, 1) is expected to move at magnitude 5, twice the walk
            // speed, so the diagonal is normalised rather than 5 on each axis; move speed doubles
            // to 3 and the facing keeps both components.
            Player.InputRun(Input(InputActionPhase.Started));
            Player.InputMovement(Input(InputActionPhase.Performed, new Vector2(-1, 1)));
            Wait(1);
            Assert.Equal(5f, Puppet.Rigidbody2D.velocity.magnitude, 4);
            Assert.Equal(new Vector2(-1, 1), Puppet.FacingDirection);
            Assert.Equal(new[] { -1f, 1f, 3f }, new[] { "Facing X", "Facing Y", "Move Speed" }.Select(x => Puppet.Animator.GetFloat(x)));

            // Releasing is expected to stop the body and zero the move speed while keeping the
            // last facing.
            Player.InputRun(Input(InputActionPhase.Canceled));
            Player.InputMovement(Input(InputActionPhase.Canceled));
            Wait(1);
            Assert.Equal(Vector2.zero, Puppet.Rigidbody2D.velocity);
            Assert.Equal(new Vector2(-1, 1), Puppet.FacingDirection);
            Assert.Equal(0f, Puppet.Animator.GetFloat("Move Speed"));
        }

        [Fact]
        public void IdleTimeCountsFromTheLastInput()
        {
            // The first ten frames must not count: 30 frames after the interact press give 0.5 s
            // at 1/60 s each.
            Wait(10);
            Player.InputInteract(Input(InputActionPhase.Performed));
            Wait(30);

            Assert.Equal(0.5f, Player.TimeSinceLastInput, 3);
        }

        [Fact]
        public void InteractRunsTheEquippedEffectUnlessLockedOrEmpty()
        {
            Wait(1);
            // Discards the start-up log so only the interact lines are compared.
            TakeLog();
            Player.InputInteract(Input(InputActionPhase.Started));
            Assert.Equal(new[] { "[Log] Action!", "[Log] I'm Madotsuki wawo : )" }, TakeLog());

            Puppet.ChangeEffect(Game.Marten);
            Assert.Same(Game.Marten, Puppet.EquippedEffect);
            Assert.Same(Game.Marten.SpriteLibraryAsset, Puppet.SpriteLibrary.spriteLibraryAsset);
            Player.InputInteract(Input(InputActionPhase.Started));
            Assert.Equal(new[] { "[Log] Action!", "[Log] I'm Marten wawo : )" }, TakeLog());

            // A frozen puppet and a puppet with no equipped effect are both expected to ignore
            // interact and log nothing.
            Puppet.FreezePuppet();
            Player.InputInteract(Input(InputActionPhase.Started));
            Puppet.UnfreezePuppet();
            Puppet.Set("EquippedEffect", null);
            Player.InputInteract(Input(InputActionPhase.Started));
            Assert.Empty(TakeLog());
        }

        [Fact]
        public void StepsRaiseAndLowerOnlyPuppets()
        {
            // The crate at x 2 stands on the same step as the puppet, which shows that the step
            // moves puppets and leaves other bodies alone.
            var crate = AddCrate(2);

            PlacePuppet(2, 0);
            // 0.125 is the raise expected on the step at x 2; moving to x 3.5 is expected to lower
            // the puppet back to 0.
            Assert.Equal(0.125f, Puppet.transform.position.y);
            Assert.Equal(0f, crate.transform.position.y);

            PlacePuppet(3.5f, 0.125f);
            Assert.Equal(0f, Puppet.transform.position.y);
        }

        [Fact]
        public void CameraZoneGoesLiveOnEntryAndGivesBackOnExit()
        {
            // Entering the zone at (4, 0) makes the zone's camera, index 1, live at priority 10
            // and following the puppet, while the home camera drops to 0; leaving at (4, 3) is
            // expected to reverse that.
            PlacePuppet(4, 0);
            var home = Level("Home");
            Assert.Same(home.VirtualCameras[1], LiveCamera);
            Assert.Equal(10, LiveCamera.Priority);
            Assert.Same(Puppet.transform, LiveCamera.Follow);
            Assert.Equal(0, home.VirtualCameras[0].Priority);

            PlacePuppet(4, 3);
            Assert.Same(home.VirtualCameras[0], LiveCamera);
            Assert.Equal(0, home.VirtualCameras[1].Priority);

            TakeLog();
            // A body that is not a puppet entering the zone is expected to log a warning and leave
            // the live camera as it was.
            AddCrate(4);
            Wait(1);
            Assert.Contains("[Warning] Crate isn't a puppet.", TakeLog());
            Assert.Same(home.VirtualCameras[0], LiveCamera);

            // With no active camera recorded, the exit is expected to fall back to the level's
            // default camera.
            home.Set("ActiveCamera", null);
            PlacePuppet(4, 0);
            PlacePuppet(4, 3);
            Assert.Same(home.DefaultCamera, LiveCamera);
            Assert.Equal(0, home.VirtualCameras[1].Priority);
        }

        [Fact]
        public void ElevationSortsThePuppetAndLeavesOnlyThatFloorActive()
        {
            PlacePuppet(6, 0);
            var floors = Level("Home").LevelFloors;

            // At (6, 0) the puppet is expected to be on the second floor, with sorting order 150
            // and only that floor's first collision object active.
            Assert.Equal(150, Puppet.SpriteRenderer.sortingOrder);
            Assert.Equal(new[] { false, true }, floors.Select(x => x.Collision[0].activeSelf));

            // An unknown floor index is expected to log a warning and leave every floor's
            // collision inactive.
            Level("Home").ChangeFloor(5);
            Assert.Contains("[Warning] Floor not found.", TakeLog());
            Assert.All(floors, x => Assert.False(x.Collision[0].activeSelf));
        }

        [Fact]
        public void TeleportCarriesThePuppetToTheNexusBehindTheCurtain()
        {
            // 31 frames let the boot curtain finish opening, so the fade seen after entering the
            // teleport at (8, 0) is the closing one.
            Wait(31);
            PlacePuppet(8, 0);
            // The puppet is expected to be locked as soon as the teleport trigger fires, before
            // any fade frame.
            Assert.True(Puppet.IsLocked);
            Wait(1);
            Assert.InRange(CurtainAlpha, 0.01f, 0.99f);

            // 70 frames are expected to cover closing the curtain, moving to the Nexus at (0, 50)
            // and opening again; afterwards every Home camera is at priority 0 and the puppet is
            // unlocked.
            Wait(70);
            var nexus = Level("Nexus");
            Assert.Same(Game.NexusLevel, Core.StageDirector.CurrentActiveLevel);
            Assert.Equal(new Vector2(0, 50), (Vector2)Puppet.transform.position);
            Assert.Equal(Vector2.up, Puppet.FacingDirection);
            Assert.Equal(50, Puppet.SpriteRenderer.sortingOrder);
            Assert.Same(nexus.VirtualCameras[0], LiveCamera);
            Assert.Same(Puppet.transform, LiveCamera.Follow);
            Assert.All(Level("Home").VirtualCameras, x => Assert.Equal(0, x.Priority));
            Assert.Equal(0f, CurtainAlpha);
            Assert.False(Puppet.IsLocked);
        }

        [Fact]
        public void ReturnHomeTeleportsTheFirstPuppetToTheHomeToken()
        {
            PlacePuppet(8, 0);
            Wait(70);

            // Return home is expected to send the puppet to (0, 0) in Home, facing down, within
            // another 70 frames.
            Player.InputReturnHome(Input(InputActionPhase.Started));
            Wait(70);

            Assert.Same(Game.HomeLevel, Core.StageDirector.CurrentActiveLevel);
            Assert.Equal(new Vector2(0, 0), (Vector2)Puppet.transform.position);
            Assert.Equal(Vector2.down, Puppet.FacingDirection);
            Assert.Same(Level("Home").VirtualCameras[0], LiveCamera);
            Assert.Equal(0, Level("Nexus").VirtualCameras[0].Priority);
            // Three scenes are expected to be loaded after the trip to the Nexus and back.
            Assert.Equal(3, SceneManager.sceneCount);
            Assert.False(Puppet.IsLocked);
        }

        [Fact]
        public void FootstepPlaysTheGroundsSound()
        {
            Wait(1);

            Puppet.PlayFootstep();

            Assert.Same(Game.GroundStep, Puppet.PuppetAudio.clip);
            Assert.True(Puppet.PuppetAudio.isPlaying);
        }

        [Fact]
        public void CurtainFadesOrIsThereAtOnce()
        {
            Wait(31);
            var transition = Core.TransitionDirector;

            // Passing true is expected to set the alpha at once, 1 when closed and 0 when open;
            // without it, closing fades over about 30 frames.
            transition.CloseCurtain(true).Forget();
            Assert.Equal(1f, CurtainAlpha);
            transition.OpenCurtain(true).Forget();
            Assert.Equal(0f, CurtainAlpha);

            transition.CloseCurtain().Forget();
            Wait(1);
            Assert.InRange(CurtainAlpha, 0.01f, 0.99f);
            Wait(30);
            Assert.Equal(1f, CurtainAlpha);
        }

        [Fact]
        public void LogsReachDebugAtTheirLevel()
        {
            // Each level is expected to reach the console with its own bracketed prefix, in call
            // order.
            TasteTools.LogMessage("one");
            TasteTools.LogWarning("two");
            TasteTools.LogError("three");

            Assert.Equal(new[] { "[Log] one", "[Warning] two", "[Error] three" }, TakeLog());
        }
    }
}
