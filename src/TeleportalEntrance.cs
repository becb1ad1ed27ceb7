/*
 * Trigger that sends a player-owned puppet to a configured destination token. It checks in order
 * that a destination is set, that the collider belongs to a puppet, and that the puppet has a
 * player. It logs and stops at the first check that fails. Otherwise it forwards the teleport to
 * the level director, which passes it on to the stage director.
 */
using Cinemachine;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Taste
{
    public class TeleportalEntrance : MonoBehaviour
    {
        /// <summary>
        /// Null until LevelDirector.Setup reaches this entrance, so a trigger before then throws at
        /// the teleport call.
        /// </summary>
        private LevelDirector LevelDirector { get; set; }
        [field: SerializeField] public DestinationToken Destination { get; private set; }

        public void Setup(LevelDirector levelDirector)
        {
            LevelDirector = levelDirector;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Check if we actually have a destination.
            if (!Destination)
            {
                TasteTools.LogError("No destination set.");
                return;
            }

            // Check if it's the player that's colliding.
            var puppet = TasteTools.FindPuppet(collision);
            if (!puppet)
            {
                TasteTools.LogWarning($"{collision.name} isn't a puppet.");
                return;
            }

            var player = TasteTools.FindPuppetPlayer(puppet);
            if (!player)
            {
                TasteTools.LogWarning($"{puppet.name} isn't player owned");
                return;
            }

            // Fire-and-forget, so the trigger callback returns before the teleport completes.
            LevelDirector.TeleportPuppet(puppet, Destination).Forget();
        }

    }
}
