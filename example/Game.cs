/*
 * Builds every scene of the game from code and starts play. The static assets are made once, in
 * field order, when Game is first used, and the builders link them into components through Set,
 * which writes fields by name. Start registers one builder per scene name with Engine and opens
 * Core and Home. BuildCore sets Player and its one puppet, which Puppet and the host read from
 * then on. BuildNexus runs only when the Nexus scene is opened later.
 */
using System.Linq;
using Cinemachine;
using MoreMountains.Feedbacks;
using UnityEngine;
using UnityEngine.U2D.Animation;
using UnityEngine.UI;

namespace Taste.Example
{
    /// <summary>
    /// The game's scenes and assets, built in code as the editor would have saved them, and its start:
    /// Core and Home open, as in the editor when play starts; the Nexus is loaded by the teleport.
    /// Home lies along y = 0 from x = 0 eastward; the Nexus along y = 50.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// Set fills a field or auto-property by its name through reflection and returns the asset.
        /// Each name string must match a member of the type, or Set throws MissingFieldException.
        /// </summary>
        public static readonly LevelToken HomeLevel = Asset<LevelToken>("Home").Set("SceneName", "Home");
        public static readonly LevelToken NexusLevel = Asset<LevelToken>("Nexus").Set("SceneName", "Nexus");
        /// <summary>
        /// Static initialisers run in textual order, so HomeLevel must stay above this line; if it
        /// were moved below, a null level would be stored.
        /// </summary>
        public static readonly DestinationToken HomeDestination = Asset<DestinationToken>("Home Destination").Set("LevelToken", HomeLevel);
        public static readonly DestinationToken NexusDestination = Asset<DestinationToken>("Nexus Destination").Set("LevelToken", NexusLevel).Set("Name", "Nexus");
        public static readonly AudioClip GroundStep = new() { name = "Ground Step" };
        public static readonly YumeEffect Madotsuki = Effect<MadotsukiEffectAction>("Madotsuki");
        public static readonly YumeEffect Marten = Effect<MartenEffectAction>("Marten");

        /// <summary>
        /// Null until BuildCore runs; Start opens Core first, so this is set once Start returns.
        /// </summary>
        public static Player Player { get; private set; }
        /// <summary>
        /// The puppet BuildCore adds; reading this before Core is built throws.
        /// </summary>
        public static PuppetController Puppet => Player.Puppets[0];

        /// <summary>
        /// The camera that Cinemachine shows: the one of highest priority.
        /// </summary>
        public static CinemachineVirtualCameraBase LiveCamera =>
            Engine.All<CinemachineVirtualCameraBase>().OrderByDescending(c => c.Priority).First();

        public static void Start()
        {
            // Clears scenes, waits, held keys, trigger contacts and time, so a second Start begins
            // from an empty world; Player keeps its old value until BuildCore replaces it.
            Engine.Reset();
            // Each builder runs when its scene is opened, not here.
            Engine.Scenes["Core"] = BuildCore;
            Engine.Scenes["Home"] = BuildHome;
            Engine.Scenes["Nexus"] = BuildNexus;
            Engine.Open("Core");
            Engine.Open("Home");
        }

        private static void BuildCore()
        {
            var core = new GameObject("Core Director");
            var coreDirector = core.AddComponent<CoreDirector>();
            // Both fields start at HomeLevel because Start opens Home directly rather than loading
            // it; the host prints CurrentActiveLevel.SceneName after each wait.
            var stage = core.AddComponent<StageDirector>().Set("StartingScene", HomeLevel).Set("CurrentActiveLevel", HomeLevel);
            var curtain = new GameObject("Curtain").AddComponent<Image>();
            // The curtain starts fully transparent, at alpha 0; the host prints this alpha as
            // curtain.
            curtain.color = new Color(0, 0, 0, 0);
            // The fade player lives on the curtain's object and needs FadedImage set, since its
            // Update reads that image's colour.
            var fade = curtain.gameObject.AddComponent<MMF_Player>();
            fade.FadedImage = curtain;
            var transition = core.AddComponent<TransitionDirector>().Set("Curtain", curtain).Set("TransitionCurtainFeedbacks", fade);
            // Player is assigned before the puppet is built, since the controller's Owner below
            // refers to it.
            Player = new GameObject("Player").AddComponent<Player>().Set("HomeToken", HomeDestination);
            coreDirector.Set("StageDirector", stage).Set("TransitionDirector", transition).Set("Player", Player)
                .Set("NarrativeDirector", core.AddComponent<NarrativeDirector>());

            var puppet = new GameObject("Puppet") { tag = "Puppet" };
            // A 0.5 by 0.5 box; with the Rigidbody2D added below, Engine.Step moves the object by
            // its velocity times the frame time.
            puppet.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
            var library = puppet.AddComponent<SpriteLibrary>();
            // Starts with Madotsuki's sprites, the same effect that is set as EquippedEffect
            // below.
            library.spriteLibraryAsset = Madotsuki.SpriteLibraryAsset;
            var controller = puppet.AddComponent<PuppetController>()
                .Set("Animator", puppet.AddComponent<Animator>()).Set("Rigidbody2D", puppet.AddComponent<Rigidbody2D>())
                .Set("PuppetAudio", puppet.AddComponent<AudioSource>()).Set("SpriteLibrary", library)
                .Set("SpriteRenderer", puppet.AddComponent<SpriteRenderer>()).Set("Settings", new PuppetSettings())
                .Set("Owner", Player).Set("IsPlayerOwned", true).Set("EquippedEffect", Madotsuki);
            // Facing down matches the South exit of the Home destination at the origin.
            controller.FacingDirection = Vector2.down;
            controller.AvailableEffects.AddRange(new[] { Madotsuki, Marten });
            // The first puppet, the one Game.Puppet returns.
            Player.Puppets.Add(controller);

            new GameObject("Quit").AddComponent<QuitGameOnKeypress>();
        }

        private static void BuildHome()
        {
            var director = new GameObject("Home Director").AddComponent<LevelDirector>();
            // Every camera keeps priority 0, so LiveCamera's stable sort keeps the order
            // Engine.All finds them in. Home Camera, made before Zone Camera, counts as live while
            // priorities are equal.
            var homeCamera = Camera("Home Camera", director);
            var zoneCamera = Camera("Zone Camera", director);
            director.Set("DefaultCamera", homeCamera);
            // Two floors, 0 and 1; Collision[0] is the object Floor just made, and only floor 0's
            // starts active.
            for (var number = 0; number < 2; number++)
                Floor(director, number).Collision[0].SetActive(number == 0);
            Destination(director, HomeDestination, homeCamera, 0, 0, CardinalDirection.South);

            // Along y = 0 the pieces sit at x = 0 (destination), 2, 4, 6 and 8, each trigger
            // spanning half a unit either side of its x, so walking east meets them in that order.
            Trigger<StepsTrigger>("Steps", 2, 0);
            Trigger<CameraZone>("Camera Zone", 4, 0).Set("LevelDirector", director).Set("Camera", zoneCamera);
            Trigger<ElevationTrigger>("Elevation Trigger", 6, 0).Set("LevelDirector", director).Set("Elevation", 1);
            // The entrance leads to NexusDestination, whose level's SceneName is "Nexus", the name
            // Start registered BuildNexus under.
            director.Teleportals.Add(Trigger<TeleportalEntrance>("Entrance To Nexus", 8, 0).Set("Destination", NexusDestination));

            var ground = new GameObject("Ground");
            ground.transform.position = new Vector2(4, 0);
            // Centred at x = 4, the 12 by 4 box spans x from -2 to 10 and y from -2 to 2, covering
            // the destination and every trigger above.
            ground.AddComponent<BoxCollider2D>().size = new Vector2(12, 4);
            ground.AddComponent<GroundInfo>().Set("StepSound", GroundStep);

            var rain = new GameObject("Rain");
            rain.AddComponent<Rain>().Set("RainParticles", rain.AddComponent<ParticleSystem>()).Set("PlayOnStart", true)
                .Set("Visibility", new Vector2(20, 80));
            var cycle = new GameObject("Color Cycle");
            // Each script gets a component added to its own object.
            cycle.AddComponent<ColorCycle>().Set("Sprite", cycle.AddComponent<SpriteRenderer>());
            var skeleton = new GameObject("Skeleton");
            skeleton.AddComponent<Skeleton>().Set("Animator", skeleton.AddComponent<Animator>());
        }

        private static void BuildNexus()
        {
            var director = new GameObject("Nexus Director").AddComponent<LevelDirector>();
            var camera = Camera("Nexus Camera", director);
            director.Set("DefaultCamera", camera);
            Floor(director, 0);
            // The Nexus arrival point is (0, 50), facing north; its one entrance sits four units
            // east.
            Destination(director, NexusDestination, camera, 0, 50, CardinalDirection.North);
            director.Teleportals.Add(Trigger<TeleportalEntrance>("Entrance To Home", 4, 50).Set("Destination", HomeDestination));

            var visuals = new GameObject("Nexus Visuals").AddComponent<NexusVisuals>();
            // Makes one object per NexusStyle name and stores it in the NexusVisuals field of the
            // same name, so every style needs a matching field or Set throws; only Normal starts
            // active.
            foreach (var style in System.Enum.GetNames<NexusStyle>())
            {
                var form = new GameObject(style);
                form.SetActive(style == nameof(NexusStyle.Normal));
                visuals.Set(style, form);
            }
            // Reads back the Normal object just set, so the current form is the one object left
            // active.
            visuals.Set("CurrentForm", visuals.Normal);
        }

        /// <summary>
        /// The name matters beyond display: Destination names its GameObject after the token's
        /// name.
        /// </summary>
        private static T Asset<T>(string name) where T : ScriptableObject, new()
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        /// <summary>
        /// For "Marten" this gives the effect "Marten", its sprites "Marten Sprites" and an action
        /// "Marten Action" whose EffectName is "Marten".
        /// </summary>
        private static YumeEffect Effect<T>(string name) where T : EffectAction, new() => Asset<YumeEffect>(name)
            .Set("SpriteLibraryAsset", Asset<SpriteLibraryAsset>(name + " Sprites"))
            .Set("EffectAction", Asset<T>(name + " Action").Set("EffectName", name));

        private static CinemachineVirtualCameraBase Camera(string name, LevelDirector director)
        {
            // Priority is left at its default of 0, and the camera is added to the director's
            // list.
            var camera = new GameObject(name).AddComponent<CinemachineVirtualCameraBase>();
            director.VirtualCameras.Add(camera);
            return camera;
        }

        private static LevelFloor Floor(LevelDirector director, int number)
        {
            // Number 1, for example, becomes "Floor 1" with one collision object, "Floor 1
            // Collision", at Collision[0].
            var floor = new GameObject($"Floor {number}").AddComponent<LevelFloor>().Set("FloorNumber", number);
            floor.Collision.Add(new GameObject($"Floor {number} Collision"));
            director.LevelFloors.Add(floor);
            return floor;
        }

        private static void Destination(LevelDirector director, DestinationToken token, CinemachineVirtualCameraBase camera, float x, float y, CardinalDirection exitFacing)
        {
            var destination = new GameObject(token.name).AddComponent<TeleportalDestination>()
                .Set("DestinationToken", token).Set("Camera", camera).Set("ExitFacing", exitFacing);
            destination.transform.position = new Vector2(x, y);
            director.Destinations.Add(destination);
        }

        /// <summary>
        /// A box trigger, one unit wide and two high.
        /// </summary>
        private static T Trigger<T>(string name, float x, float y) where T : Component, new()
        {
            var trigger = new GameObject(name);
            trigger.transform.position = new Vector2(x, y);
            var box = trigger.AddComponent<BoxCollider2D>();
            // As a trigger, the box is reported to the behaviours on this object, T among them,
            // when a collider with a rigidbody enters or leaves it; a trigger at (8, 0) covers x
            // 7.5 to 8.5 and y -1 to 1.
            box.isTrigger = true;
            box.size = new Vector2(1, 2);
            return trigger.AddComponent<T>();
        }
    }
}
