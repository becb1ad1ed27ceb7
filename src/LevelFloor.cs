/*
 * Groups the collision objects of one numbered floor so they can be switched on or off together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Taste
{
    public class LevelFloor : MonoBehaviour
    {
        [field: SerializeField] public int FloorNumber { get; private set; }
        [field: SerializeField] public List<GameObject> Collision { get; private set; } = new();

        /// <summary>
        /// Sets each listed GameObject's active state and enables by default. An empty list does
        /// nothing.
        /// </summary>
        public void EnableCollision(bool enable = true)
        {
            foreach (var x in Collision)
                x.SetActive(enable);
        }
    }
}
