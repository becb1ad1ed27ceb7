/*
 * Sets an Animator float parameter once at start to a base dance speed plus a random offset.
 */
using UnityEngine;

namespace Taste
{
    public class Skeleton : MonoBehaviour
    {
        [field: SerializeField] public float DanceSpeed { get; private set; } = 0.5f;
        [field: SerializeField] public float DanceSpeedRandomAddition { get; private set; } = 0.3f;
        [field: SerializeField] public Animator Animator { get; private set; }

        private void Start()
        {
            if (Animator)
            {
                // With the defaults, 0.5 plus an offset between -0.3 and 0.3 gives a speed from
                // 0.2 to 0.8; nothing is set when no Animator is assigned.
                Animator.SetFloat("Dance Speed", DanceSpeed + (Random.Range(-DanceSpeedRandomAddition, DanceSpeedRandomAddition)));
            }
        }
    }
}
