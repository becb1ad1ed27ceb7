/*
 * Base asset type for effect actions. Action only writes a debug log unless a subclass overrides
 * it.
 */
using UnityEngine;

namespace Taste
{
    public abstract class EffectAction : ScriptableObject, IEffectAction
    {
        [field: SerializeField] public string EffectName { get; set; }

        public virtual void Action()
        {
            Debug.Log("Action!");
        }
    }
}
