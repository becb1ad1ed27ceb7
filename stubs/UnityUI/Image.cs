// Stand-in for Unity UI (UnityEngine.UI): an image is its colour; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
