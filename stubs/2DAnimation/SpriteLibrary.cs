// Stand-in for 2D Animation (UnityEngine.U2D.Animation): a sprite library and the asset it shows.
namespace UnityEngine.U2D.Animation
{
    public class SpriteLibrary : Behaviour
    {
        public SpriteLibraryAsset spriteLibraryAsset { get; set; }
    }

    public class SpriteLibraryAsset : ScriptableObject
    {
    }
}
