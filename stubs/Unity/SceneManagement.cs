// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes built from Engine.Scenes, the
// host's table of scene builders.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Additive
    }

    public class Scene
    {
        internal readonly List<GameObject> Roots = new();

        internal Scene(string name) => this.name = name;

        public string name { get; }
        public bool isLoaded { get; internal set; }

        public GameObject[] GetRootGameObjects() => Roots.ToArray();
    }

    public static class SceneManager
    {
        internal static readonly List<Scene> Scenes = new();
        private static Scene building;

        public static int sceneCount => Scenes.Count;

        /// <summary>
        /// Where a new GameObject goes: the scene being built, else the first scene.
        /// </summary>
        internal static Scene Current
        {
            get
            {
                if (building == null && Scenes.Count == 0)
                    Scenes.Add(new Scene("Untitled") { isLoaded = true });
                return building ?? Scenes[0];
            }
        }

        public static Scene GetSceneAt(int index) => Scenes[index];

        public static Scene GetSceneByName(string name) => Scenes.Find(s => s.name == name) ?? new Scene(name);

        /// <summary>
        /// The scene's objects are made now; it counts as loaded on the next frame.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var scene = Build(sceneName);
            var operation = new AsyncOperation();
            Engine.Waits.Add(() => operation.isDone = scene.isLoaded = true);
            return operation;
        }

        internal static Scene Build(string name)
        {
            var scene = new Scene(name);
            Scenes.Add(scene);
            building = scene;
            try
            {
                Engine.Scenes[name]();
            }
            finally
            {
                building = null;
            }

            return scene;
        }
    }
}
