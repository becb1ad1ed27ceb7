// Stand-in for Cinemachine: a virtual camera's priority and follow target. The live camera is the one of
// highest priority; nothing is rendered.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public int Priority { get; set; }
        public Transform Follow { get; set; }
    }
}
