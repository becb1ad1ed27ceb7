/*
 * Effect action asset whose Action writes the base class's debug line and then its own line.
 */
using UnityEngine;

namespace Taste
{
    [CreateAssetMenu(fileName = "Madotsuki Effect Action", menuName = "Yume/Effect Actions/Madotsuki Effect Action")]
    public class MadotsukiEffectAction : EffectAction
    {
        public override void Action()
        {
            base.Action();
            Debug.Log("I'm Madotsuki wawo : )");
        }
    }
}
