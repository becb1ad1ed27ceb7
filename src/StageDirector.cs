/*
 * Loads level scenes additively and keeps one LevelDirector per scene name, each set up with the
 * shared CoreDirector. Setup may start loading the starting scene, then scans the loaded scenes to
 * register their directors and aims the active level's camera at the player's first puppet.
 * TeleportPuppet freezes a puppet and closes the curtain, then loads the destination level if
 * needed. It places the puppet at the matching destination with its camera, floor, elevation and
 * facing, then reopens the curtain and unfreezes the puppet.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Taste
{
    public class StageDirector : MonoBehaviour
    {
        [field: SerializeField] public bool LoadOnStart { get; private set; } = true;
        [field: SerializeField] public LevelToken StartingScene { get; private set; }
        [field: SerializeField] public LevelToken CurrentActiveLevel { get; private set; }
        [SerializeField] public List<LevelToken> Levels = new List<LevelToken>();
        public Dictionary<string, LevelDirector> LevelDirectors { get; private set; } = new Dictionary<string, LevelDirector>();
        public CoreDirector CoreDirector { get; private set; }


        public void Setup(CoreDirector core)
        {
            CoreDirector = core;

            if (LoadOnStart)
            {
                // The load is not awaited, so the scan below sees only scenes already loaded; the
                // starting scene's director is registered when LoadScene finishes.
                LoadStartingScene();
            }

            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                Scene scene = SceneManager.GetSceneAt(i);
                GameObject[] roots = scene.GetRootGameObjects();

                if (FindLevelDirector(scene.name, roots))
                {
                    if (scene.name == CurrentActiveLevel.SceneName)
                    {
                        // Uses the director's first virtual camera and the player's first puppet
                        // as the follow target, so both lists need at least one entry.
                        LevelDirectors[scene.name].ChangeActiveCamera(LevelDirectors[scene.name].VirtualCameras[0], CoreDirector.Player.Puppets[0].transform);
                    }
                }
            }
        }

        private void LoadStartingScene()
        {
            LoadLevel(StartingScene, true);
        }


        /// <summary>
        /// A null token does nothing, and a scene that is already loaded by that name is not loaded
        /// again.
        /// </summary>
        public async UniTask LoadLevel(LevelToken level, bool setAsActiveLevel = true)
        {
            if (level)
            {
                await LoadLevel(level.SceneName);
            }
        }
        private async UniTask LoadLevel(string level)
        {
            if (!SceneManager.GetSceneByName(level).isLoaded)
            {
                await LoadScene(level);
            }
        }
        private async UniTask LoadScene(string level)
        {
            await SceneManager.LoadSceneAsync(level, LoadSceneMode.Additive);

            GameObject[] roots = SceneManager.GetSceneByName(level).GetRootGameObjects();
            FindLevelDirector(level, roots);
        }

        /// <summary>
        /// Registers the first root object that carries a LevelDirector and calls its Setup.
        /// Returns false when no root has one or the name is already registered, so Setup runs once
        /// per scene name.
        /// </summary>
        private bool FindLevelDirector(string level, GameObject[] roots)
        {
            GameObject root = null;

            for (int j = 0; j < roots.Length; j++)
            {
                root = roots[j];

                LevelDirector ld;
                if (ld = root.GetComponent<LevelDirector>())
                {
                    if (!LevelDirectors.ContainsKey(level))
                    {
                        ld.Setup(CoreDirector);
                        LevelDirectors.Add(level, ld);
                        return true;
                    }
                }
            }

            return false;
        }

        public async UniTask TeleportPuppet(PuppetController puppet, DestinationToken destinationToken)
        {
            puppet.FreezePuppet();

            await CoreDirector.TransitionDirector.CloseCurtain();

            await CoreDirector.StageDirector.LoadLevel(destinationToken.LevelToken);


            // The destination scene must have registered a LevelDirector, because the dictionary
            // indexer throws on a missing key.
            LevelDirector levelDirector = CoreDirector.StageDirector.LevelDirectors[destinationToken.LevelToken.SceneName];

            if (!levelDirector)
            {
                return;
            }


            // If no destination carries this token, the puppet is not moved, but the curtain still
            // reopens and the puppet unfreezes.
            TeleportalDestination destination = levelDirector.Destinations.Find((x) => x.DestinationToken == destinationToken);

            if (destination)
            {
                puppet.transform.position = destination.transform.position;

                ChangeActiveLevel(destinationToken.LevelToken);

                levelDirector.ChangeActiveCamera(destination.Camera, puppet.transform);

                LevelDirectors[destinationToken.LevelToken.SceneName].ChangeFloor(destination.Elevation);
                puppet.ChangeElevation(destination.Elevation);

                // ExitFacing becomes a unit vector; for example, South gives (0, -1).
                puppet.ChangeFacingDirection(TasteTools.DirectionToVector[destination.ExitFacing]);
            }

            await CoreDirector.TransitionDirector.OpenCurtain();

            puppet.UnfreezePuppet();
        }

        /// <summary>
        /// The current level must be registered. A teleport within the same level still calls
        /// ExitLevel on that level's director before it is set again.
        /// </summary>
        public void ChangeActiveLevel(LevelToken level)
        {
            LevelDirectors[CurrentActiveLevel.SceneName].ExitLevel();

            CurrentActiveLevel = level;
        }
    }
}
