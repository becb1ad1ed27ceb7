// Stand-in for the Unity engine (UnityEngine): the player loop, time, logging, keys and quitting.
// Engine and Inspector are the stand-in's own API, for the host that plays the engine's part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Scenes are engine assets: each name maps to a method that creates the scene's GameObjects.
        /// </summary>
        public static readonly Dictionary<string, Action> Scenes = new();

        /// <summary>
        /// Checked once a frame, after Update; a wait that returns true is done.
        /// </summary>
        internal static readonly List<Func<bool>> Waits = new();
        internal static readonly HashSet<KeyCode> Keys = new();
        private static HashSet<(Collider2D trigger, Collider2D other)> contacts = new();

        /// <summary>
        /// Opens a scene at once, as the editor has scenes open when play starts.
        /// </summary>
        public static void Open(string scene) => SceneManager.Build(scene).isLoaded = true;

        /// <summary>
        /// Holds the key down for the next frame.
        /// </summary>
        public static void Press(KeyCode key) => Keys.Add(key);

        /// <summary>
        /// Every component of type T on an active GameObject of a loaded scene.
        /// </summary>
        public static List<T> All<T>() => SceneManager.Scenes.Where(s => s.isLoaded).SelectMany(s => s.Roots)
            .Where(o => o.activeSelf).SelectMany(o => o.Components).OfType<T>().ToList();

        public static void Step(float deltaTime = 1 / 60f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            foreach (var behaviour in All<MonoBehaviour>().Where(b => b.enabled && !b.Started))
            {
                behaviour.Started = true;
                Send(behaviour, "Start");
            }

            foreach (var body in All<Rigidbody2D>())
                body.position += body.velocity * deltaTime;
            UpdateTriggers();

            foreach (var behaviour in All<MonoBehaviour>().Where(b => b.enabled))
                Send(behaviour, "Update");

            foreach (var wait in Waits.ToArray())
            {
                if (wait())
                    Waits.Remove(wait);
            }

            Keys.Clear();
        }

        public static void Reset()
        {
            SceneManager.Scenes.Clear();
            Waits.Clear();
            Keys.Clear();
            contacts.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
        }

        /// <summary>
        /// A trigger's behaviours hear of each collider with a rigidbody that starts or stops
        /// overlapping it.
        /// </summary>
        private static void UpdateTriggers()
        {
            var colliders = All<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D trigger, Collider2D other)>();
            foreach (var trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (var other in colliders.Where(c => c.attachedRigidbody && c.gameObject != trigger.gameObject))
                {
                    if (trigger.Overlaps(other))
                        now.Add((trigger, other));
                }
            }

            foreach (var contact in now.Except(contacts))
                SendToObject(contact.trigger.gameObject, "OnTriggerEnter2D", contact.other);
            foreach (var contact in contacts.Except(now))
                SendToObject(contact.trigger.gameObject, "OnTriggerExit2D", contact.other);
            contacts = now;
        }

        private static void SendToObject(GameObject target, string message, object argument)
        {
            foreach (var behaviour in target.Components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
                Send(behaviour, message, argument);
        }

        private static void Send(MonoBehaviour behaviour, string message, params object[] arguments) =>
            behaviour.GetType().GetMethod(message, Instance)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
    }

    /// <summary>
    /// Fills what Unity's serialiser fills from the inspector: a field, or a property's backing field.
    /// </summary>
    public static class Inspector
    {
        public static T Set<T>(this T target, string name, object value) where T : class
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, Engine.Instance) ?? type.GetField($"<{name}>k__BackingField", Engine.Instance);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return target;
                }
            }

            throw new MissingFieldException(target.GetType().Name, name);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine($"[Log] {message}");
        public static void LogWarning(object message) => Console.WriteLine($"[Warning] {message}");
        public static void LogError(object message) => Console.WriteLine($"[Error] {message}");
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.Keys.Contains(key);
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
