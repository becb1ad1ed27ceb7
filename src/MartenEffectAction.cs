/*
 * Effect action asset whose Action writes the base class's debug line and then its own line.
 */
using UnityEngine;

namespace Taste
{
    [CreateAssetMenu(fileName = "Marten Effect Action", menuName = "Yume/Effect Actions/Marten Effect Action")]
    public class MartenEffectAction : EffectAction
    {
        public override void Action()
        {
            base.Action();
            Debug.Log("I'm Marten wawo : )");
        }
    }
}
