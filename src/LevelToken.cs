/*
 * Asset that names a scene by string, defaulting to "Home". Destination tokens reference it.
 */
using UnityEngine;

namespace Taste
{
    [CreateAssetMenu(fileName = "Level Token", menuName = "Yume/Level Token")]
    public class LevelToken : ScriptableObject
    {
        [field: SerializeField] public string SceneName { get; private set; } = "Home";
    }
}
