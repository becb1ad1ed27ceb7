/*
 * Cycles a sprite's hue every frame while keeping its saturation and brightness, wrapping the hue
 * around the colour wheel.
 */
using UnityEngine;

namespace Taste
{
    public class ColorCycle : MonoBehaviour
    {
        [field: SerializeField] public SpriteRenderer Sprite { get; private set; }
        [field: SerializeField] public float CycleSpeed { get; private set; } = 1.0f;

        private void Update()
        {
            Color.RGBToHSV(Sprite.color, out float H, out float S, out float V);
            // The hue advances CycleSpeed full turns per second. For example, 0.95 plus 0.1 wraps
            // to 0.05.
            H = (H + (Time.deltaTime * CycleSpeed)) % 1.0f;
            Sprite.color = Color.HSVToRGB(H, S, V);
        }
    }
}
