/*
 * Effect action contract whose default Action implementation only writes a debug log.
 */
using UnityEngine;

namespace Taste
{
    public interface IEffectAction
    {
        public void Action()
        {
            Debug.Log("Blammo~!");
        }
    }
}
