// Stand-in for Feel (MoreMountains.Feedbacks): a feedback list that fades one UI Image's alpha over a
// duration, both set by the host.
using UnityEngine;
using UnityEngine.UI;

namespace MoreMountains.Feedbacks
{
    public class MMF_Player : MonoBehaviour
    {
        public enum Directions
        {
            TopToBottom,
            BottomToTop
        }

        public Image FadedImage;
        public float FadeDuration = 0.5f;

        public Directions Direction { get; set; }
        public bool IsPlaying { get; private set; }

        /// <summary>
        /// BottomToTop fades the alpha up to 1, TopToBottom down to 0.
        /// </summary>
        private float EndAlpha => Direction == Directions.BottomToTop ? 1 : 0;

        public void PlayFeedbacks() => IsPlaying = true;

        public void SkipToTheEnd()
        {
            SetAlpha(EndAlpha);
            IsPlaying = false;
        }

        private void Update()
        {
            if (!IsPlaying)
                return;

            var alpha = FadedImage.color.a;
            var step = Time.deltaTime / FadeDuration;
            SetAlpha(alpha < EndAlpha ? System.MathF.Min(alpha + step, EndAlpha) : System.MathF.Max(alpha - step, EndAlpha));
            IsPlaying = FadedImage.color.a != EndAlpha;
        }

        private void SetAlpha(float alpha)
        {
            var color = FadedImage.color;
            color.a = alpha;
            FadedImage.color = color;
        }
    }
}
