/*
 * Per-level coordinator that owns the level's floors, teleport entrances and destinations, and its
 * Cinemachine virtual cameras. Teleports from entrances go through this director to the core
 * director's stage director, so CoreDirector must be set by Setup first. Cameras are switched
 * purely by priority: the live camera gets 10 and lowered ones get 0, while ActiveCamera tracks
 * which one was last raised. A floor change turns off every floor's collision objects and then
 * turns on only the matching floor's.
 */
using System.Collections.Generic;
using Cinemachine;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Taste
{
    public class LevelDirector : MonoBehaviour
    {
        public CoreDirector CoreDirector { get; private set; }
        [field: SerializeField] public CinemachineVirtualCameraBase DefaultCamera { get; private set; }
        [field: SerializeField] public CinemachineVirtualCameraBase ActiveCamera { get; private set; }


        [field: SerializeField] public List<LevelFloor> LevelFloors { get; private set; } = new();
        [field: SerializeField] public List<TeleportalEntrance> Teleportals { get; private set; } = new();
        [field: SerializeField] public List<TeleportalDestination> Destinations { get; private set; } = new();
        [field: SerializeField] public List<CinemachineVirtualCameraBase> VirtualCameras { get; private set; } = new();

        /// <summary>
        /// Entrances need this director before their triggers fire, because they forward teleports
        /// through it. Destinations get it too.
        /// </summary>
        public void Setup(CoreDirector coreDirector)
        {
            CoreDirector = coreDirector;

            foreach (var entrance in Teleportals)
                entrance.Setup(this);

            foreach (var destination in Destinations)
                destination.Setup(this);
        }

        /// <summary>
        /// Returns as soon as the stage director's teleport has started, because Forget discards
        /// the task instead of awaiting it. CoreDirector is null until Setup has run.
        /// </summary>
        public async UniTaskVoid TeleportPuppet(PuppetController puppet, DestinationToken destinationToken)
        {
            CoreDirector.StageDirector.TeleportPuppet(puppet, destinationToken).Forget();
        }

        public void EnterLevel(PuppetController puppet)
        {

        }

        public void ExitLevel()
        {
            // Only cameras listed in VirtualCameras are lowered, and ActiveCamera keeps its
            // reference afterwards.
            DeactivateAllVirtualCameras();
        }

        /// <summary>
        /// For example, with floors 0, 1 and 2 and number 1, all three are disabled and then floor
        /// 1 is re-enabled. An unknown number leaves every floor disabled after the warning. With
        /// duplicate numbers, Find returns the first match, so only that floor is re-enabled.
        /// </summary>
        public void ChangeFloor(int number)
        {
            foreach (var x in LevelFloors)
                x.EnableCollision(false);

            var foundFloor = LevelFloors.Find(x => x.FloorNumber == number);
            if (!foundFloor)
            {
                TasteTools.LogWarning("Floor not found.");
                return;
            }

            foundFloor.EnableCollision(true);
        }

        private void ActivateVirtualCamera(CinemachineVirtualCameraBase camera)
        {
            // Cinemachine's brain picks the highest-priority live virtual camera, so 10 against 0
            // is what makes this camera win.
            camera.Priority = 10;
        }

        private void DeactivateVirtualCamera(CinemachineVirtualCameraBase camera)
        {
            camera.Priority = 0;
        }

        public void DeactivateAllVirtualCameras()
        {
            foreach (var x in VirtualCameras)
                DeactivateVirtualCamera(x);
        }

        /// <summary>
        /// Lowers the old camera first, then records and raises the new one. Passing the camera
        /// that is already active lowers it and raises it again, so it ends at 10. The truthiness
        /// check on ActiveCamera skips a destroyed or unset camera.
        /// </summary>
        public void ChangeActiveCamera(CinemachineVirtualCameraBase camera, Transform target)
        {
            if (ActiveCamera)
                DeactivateVirtualCamera(ActiveCamera);
            ActiveCamera = camera;
            camera.Follow = target;
            ActivateVirtualCamera(ActiveCamera);
        }

    }
}
