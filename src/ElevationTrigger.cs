/*
 * Trigger that, when any puppet enters, moves that puppet to this trigger's elevation. It then
 * tells the level director to enable collision for the matching floor only.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Taste
{
    public class ElevationTrigger : MonoBehaviour
    {
        [field: SerializeField] private LevelDirector LevelDirector { get; set; }
        [field: SerializeField] public int Elevation { get; private set; }
        [field: SerializeField] public List<GameObject> ActivateList { get; private set; } = new();
        [field: SerializeField] public List<GameObject> DeactivateList { get; private set; } = new();

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Unlike the camera and teleport triggers, this one makes no player-ownership check,
            // so any puppet changes the floor.
            var puppet = TasteTools.FindPuppet(collision);
            if (!puppet)
            {
                TasteTools.LogWarning($"{collision.name} isn't a puppet.");
                return;
            }

            // Sets the puppet's sprite sorting band before the floor switch; elevation 1 gives
            // sorting order 150.
            puppet.ChangeElevation(Elevation);
            LevelDirector.ChangeFloor(Elevation);
        }
    }
}
