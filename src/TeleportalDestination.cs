/*
 * Data component for a teleport arrival point: a destination token plus a camera, an elevation and
 * an exit facing. Its level director reference is set only through Setup, which
 * LevelDirector.Setup calls for each listed destination.
 */
using Cinemachine;
using UnityEngine;

namespace Taste
{
    public class TeleportalDestination : MonoBehaviour
    {
        public LevelDirector LevelDirector { get; private set; }
        [field: SerializeField] public DestinationToken DestinationToken { get; private set; }
        [field: SerializeField] public CinemachineVirtualCameraBase Camera { get; private set; }
        [field: SerializeField] public int Elevation { get; private set; }
        [field: SerializeField] public CardinalDirection ExitFacing { get; private set; }

        public void Setup(LevelDirector levelDirector)
        {
            LevelDirector = levelDirector;
        }
    }
}
