/*
 * Marks a ground collider with the footstep clip that puppets pick up while standing over it, plus
 * a step height limited to 0 to 10.
 */
using UnityEngine;

namespace Taste
{
    public class GroundInfo : MonoBehaviour
    {
        [field: SerializeField] public AudioClip StepSound { get; private set; }
        [field: SerializeField, Range(0, 10)] public int StepHeight { get; private set; }
    }
}
