/*
 * Asset bundling an effect's look and behaviour: the sprite library that reskins a puppet when the
 * effect is equipped, and the action run on interact.
 */
using UnityEngine;
using UnityEngine.U2D.Animation;

namespace Taste
{
    [CreateAssetMenu(fileName = "Effect Pack", menuName = "Yume/Effects/Effect Pack")]
    public class YumeEffect : ScriptableObject
    {
        [field: SerializeField] public SpriteLibraryAsset SpriteLibraryAsset { get; private set; }
        [field: SerializeField] public EffectAction EffectAction { get; private set; }
    }
}
