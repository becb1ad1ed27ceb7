/*
 * Player-side input hub. Unity Input System callbacks for movement, interact and run forward to
 * every puppet in Puppets, and each of these stamps the time so TimeSinceLastInput measures idle
 * time. Return-home teleports the first puppet to HomeToken through the core director's stage
 * director, so Setup must have supplied the core director first. ChangeName normalises the display
 * name.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Taste
{
    public class Player : MonoBehaviour
    {
        [field: SerializeField] public string Name { get; private set; } = "You";
        [field: SerializeField] public string Location {  get; private set; } = "Nowhere Land";
        [field: SerializeField] public CoreDirector CoreDirector { get; private set; }
        [field: SerializeField] public List<PuppetController> Puppets { get; private set; } = new();
        [field: SerializeField] public PlayerActivity Activity { get; private set; }

        [field: SerializeField] public DestinationToken HomeToken { get; private set; }
        [field: SerializeField] public float TimeOfLastInput { get; private set; }
        [field: SerializeField] public float TimeSinceLastInput { get; private set; }

        public void Setup(CoreDirector coreDirector)
        {
            CoreDirector = coreDirector;
        }

        /// <summary>
        /// Capitalises only the first character and keeps the rest unchanged: "sleeper" becomes
        /// "Sleeper", "sLEEP" becomes "SLEEP". A null or empty name resets to "You".
        /// </summary>
        public void ChangeName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                Name = "You";
                return;
            }

            var firstChar = char.ToUpper(name[0]);
            if (name.Length > 1)
                Name = firstChar + name[1..];
            else
                Name = firstChar.ToString();
        }

        public void InputMovement(InputAction.CallbackContext context)
        {
            // This runs for every phase, and the canceled phase reads a zero vector, so releasing
            // the stick stops the puppets.
            var direction = context.ReadValue<Vector2>();
            foreach (var puppet in Puppets)
            {
                puppet.InputMovement(direction);
            }

            TimestampInput();
        }

        public void InputInteract(InputAction.CallbackContext context)
        {
            // Only the started phase triggers an interaction, so one press acts once. The other
            // phases still refresh the input timestamp.
            if (context.started)
            {
                foreach (var puppet in Puppets)
                {
                    puppet.InputInteract();
                }
            }

            TimestampInput();
        }

        public void InputRun(InputAction.CallbackContext context)
        {
            // Started turns running on and canceled turns it off. The performed phase only
            // refreshes the timestamp.
            if (context.started)
            {
                foreach (var puppet in Puppets)
                {
                    puppet.InputRun();
                }
            }
            else if (context.canceled) 
            {
                foreach (var puppet in Puppets)
                {
                    puppet.InputRun(false);
                }
            }

            TimestampInput();
        }

        public void InputReturnHome(InputAction.CallbackContext context)
        {
            if (context.started)
            {
                // Only the first puppet is sent home, and Puppets[0] throws if the list is empty.
                // Unlike the other callbacks, this one doesn't refresh the input timestamp.
                CoreDirector.StageDirector.TeleportPuppet(Puppets[0], HomeToken).Forget();
            }
        }

        private void TimestampInput()
        {
            TimeOfLastInput = Time.time;
        }

        private void Update()
        {
            // Recomputed in every Update. For example, a last input at 12.0 s with Time.time at
            // 15.5 s gives 3.5.
            TimeSinceLastInput = Time.time - TimeOfLastInput;
        }
    }
}
