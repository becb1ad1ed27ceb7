/*
 * Trigger region that makes its own Cinemachine camera live while a player-owned puppet is inside
 * it. On entry it records the level director's active camera, or the default camera if none is
 * active. It then asks the director to raise this zone's camera and make it follow the puppet. On
 * exit it hands control back to the recorded camera. On both edges, colliders that aren't puppets,
 * and puppets without a player, are logged and ignored.
 */
using Cinemachine;
using UnityEngine;

namespace Taste
{
    public class CameraZone : MonoBehaviour
    {
        [field: SerializeField] public LevelDirector LevelDirector { get; private set; }
        [field: SerializeField] public CinemachineVirtualCameraBase Camera { get; private set; }
        /// <summary>
        /// Captured on entry and restored on exit, so leaving the zone returns to whichever camera
        /// was live before it, or to the level's default camera when none was.
        /// </summary>
        public CinemachineVirtualCameraBase PreviousCamera { get; private set; }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            var puppet = TasteTools.FindPuppet(collision);
            if (!puppet)
            {
                TasteTools.LogWarning($"{collision.name} isn't a puppet.");
                return;
            }

            var player = TasteTools.FindPuppetPlayer(puppet);
            if (!player)
            {
                TasteTools.LogWarning($"{collision.name} isn't player owned.");
                return;
            }

            // Change camera target & focus.
            PreviousCamera = LevelDirector.ActiveCamera ? LevelDirector.ActiveCamera : LevelDirector.DefaultCamera;
            // This must run after PreviousCamera is captured: ChangeActiveCamera replaces
            // ActiveCamera with this zone's camera, so capturing afterwards would record the
            // zone's own camera.
            LevelDirector.ChangeActiveCamera(Camera, puppet.transform);

        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            var puppet = TasteTools.FindPuppet(collision);
            if (!puppet)
            {
                TasteTools.LogWarning($"{collision.name} isn't a puppet.");
                return;
            }

            var player = TasteTools.FindPuppetPlayer(puppet);
            if (!player)
            {
                TasteTools.LogWarning($"{collision.name} isn't player owned.");
                return;
            }

            // This also sets the restored camera's Follow to the exiting puppet, so it tracks that
            // puppet even if it followed something else before.
            LevelDirector.ChangeActiveCamera(PreviousCamera, puppet.transform);

        }
    }
}
