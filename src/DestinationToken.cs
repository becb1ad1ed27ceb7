/*
 * Asset that pairs a level token with a name string, which defaults to "Home". Teleport entrances
 * and destinations reference these assets.
 */
using UnityEngine;

namespace Taste
{
    [CreateAssetMenu(fileName = "Destination Token", menuName = "Yume/Destination Token")]
    public class DestinationToken : ScriptableObject
    {
        [field: SerializeField] public LevelToken LevelToken { get; private set; }
        [field: SerializeField] public string Name { get; private set; } = "Home";
    }
}
