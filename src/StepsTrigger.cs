using UnityEngine;

namespace Taste
{
	public class StepsTrigger : MonoBehaviour
	{
        // If this was supported for 3D physics, make this script 2D instead this would be the way.
        // For now, steps are just a trigger thing.
        [field: SerializeField] public float StepHeight { get; private set; } = 0.125f;

        /// <summary>
        /// The rigidbody's GameObject must be tagged Puppet and carry PuppetController. Other
        /// bodies are not moved.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            var rigidbody = collision.attachedRigidbody;
            if (rigidbody && rigidbody.tag == "Puppet")
            {
                if (rigidbody.GetComponent<PuppetController>())
                    rigidbody.position += Vector2.up * StepHeight;
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            var rigidbody = collision.attachedRigidbody;
            if (rigidbody && rigidbody.tag == "Puppet")
            {
                if (rigidbody.GetComponent<PuppetController>())
                    rigidbody.position += -Vector2.up * StepHeight;
            }
        }
    }
}
