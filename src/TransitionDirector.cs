/*
 * Drives a full-screen curtain image through one feedback player, which plays bottom-to-top to
 * close and top-to-bottom to open. Callers can await until the feedbacks stop playing. Setup first
 * makes the curtain visible and fully opaque, then starts opening it without awaiting, so the
 * scene begins hidden and fades in.
 */
using Cysharp.Threading.Tasks;
using MoreMountains.Feedbacks;
using UnityEngine;
using UnityEngine.UI;

namespace Taste
{
    public class TransitionDirector : MonoBehaviour
    {
        private CoreDirector core;
        [field: SerializeField] public Image Curtain { get; private set; }
        [field: SerializeField] public MMF_Player TransitionCurtainFeedbacks { get; private set; }
        [field: SerializeField] public bool IsPlayingTransition { get; private set; } = false;


        public void Setup(CoreDirector core)
        {
            this.core = core;

            ForceCloseCurtain();
            OpenCurtain();
        }


        public async UniTask CloseCurtain(bool closeImmediately = false)
        {
            TransitionCurtainFeedbacks.Direction = MMF_Player.Directions.BottomToTop;
            TransitionCurtainFeedbacks.PlayFeedbacks();
            // Skipping before the wait ends the fade at once, so the wait finishes on the next
            // check.
            if (closeImmediately)
            {
                TransitionCurtainFeedbacks.SkipToTheEnd();
            }

            // Checks every player-loop update, so the teleport sequence loads the next level only
            // after the curtain has fully closed.
            await UniTask.WaitUntil(() => !TransitionCurtainFeedbacks.IsPlaying);
        }

        private void ForceCloseCurtain()
        {
            Curtain.enabled = true;
            Color colorClone = Curtain.color;
            // Only alpha changes, so the image keeps its configured colour.
            colorClone.a = 1;
            Curtain.color = colorClone;
        }


        public async UniTask OpenCurtain(bool openImmediately = false)
        {
            TransitionCurtainFeedbacks.Direction = MMF_Player.Directions.TopToBottom;
            TransitionCurtainFeedbacks.PlayFeedbacks();
            if (openImmediately)
            {
                TransitionCurtainFeedbacks.SkipToTheEnd();
            }

            // Returns once the opening feedbacks stop, which is when a teleport unfreezes the
            // puppet.
            await UniTask.WaitUntil(() => !TransitionCurtainFeedbacks.IsPlaying);
        }

        private void ForceOpenCurtain()
        {
            // The inverse of ForceCloseCurtain: it also disables the image so the curtain is fully
            // off.
            Curtain.enabled = false;
            Color colorClone = Curtain.color;
            colorClone.a = 0;
            Curtain.color = colorClone;
        }
    }
}
