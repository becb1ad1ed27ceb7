// Stand-in for the Input System (UnityEngine.InputSystem): the context an action's callback receives,
// made by the host from a phase and a value.
namespace UnityEngine.InputSystem
{
    public enum InputActionPhase
    {
        Started,
        Performed,
        Canceled
    }

    public sealed class InputAction
    {
        public readonly struct CallbackContext
        {
            private readonly object value;

            public CallbackContext(InputActionPhase phase, object value = null)
            {
                this.phase = phase;
                this.value = value;
            }

            public InputActionPhase phase { get; }
            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;

            public TValue ReadValue<TValue>() where TValue : struct => value is TValue read ? read : default;
        }
    }
}
