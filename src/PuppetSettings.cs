/*
 * Asset wrapping the movement tuning for puppets: a base move speed of 2.5 units per second by
 * default and a run multiplier of 2 by default.
 */
using UnityEngine;

namespace Taste
{
    [CreateAssetMenu(fileName = "Puppet Settings", menuName = "Puppet/Settings")]
    public class PuppetSettingsPack : ScriptableObject
    {
        [field: SerializeField] public PuppetSettings Settings { get; private set; }
    }

    [System.Serializable]
    public class PuppetSettings
    {
        [field: SerializeField] public float MoveSpeed { get; private set; } = 2.5f;
        [field: SerializeField] public float RunSpeedMultiplier { get; private set; } = 2f;
    }
}
