// Stand-in for the Unity engine (UnityEngine): animation parameters, sprites, audio and text assets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> floats = new();

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = Color.white;
        public int sortingOrder { get; set; }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Nothing is heard: Play starts the clip, if there is one, and it counts as playing.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip;
    }

    public class TextAsset : Object
    {
    }
}
