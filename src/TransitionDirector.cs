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

            // Starts fully covered so the first frames stay hidden, then fades open; the open call
            // is not awaited.
            ForceCloseCurtain();
            OpenCurtain();
        }


        public async UniTask CloseCurtain(bool closeImmediately = false)
        {
            // BottomToTop plays the feedbacks forward to cover the screen; TopToBottom plays them
            // back to reveal it.
            TransitionCurtainFeedbacks.Direction = MMF_Player.Directions.BottomToTop;
            TransitionCurtainFeedbacks.PlayFeedbacks();
            // The wait finishes only once playback ends, so the skip that follows applies
            // afterward rather than shortening the fade.
            await UniTask.WaitUntil(() => !TransitionCurtainFeedbacks.IsPlaying);

            if (closeImmediately)
            {
                TransitionCurtainFeedbacks.SkipToTheEnd();
            }
        }

        private void ForceCloseCurtain()
        {
            Curtain.enabled = true;
            Color colorClone = Curtain.color;
            // Alpha 1 makes the curtain fully opaque at once, without playing any feedbacks.
            colorClone.a = 1;
            Curtain.color = colorClone;
        }


        public async UniTask OpenCurtain(bool openImmediately = false)
        {
            TransitionCurtainFeedbacks.Direction = MMF_Player.Directions.TopToBottom;
            TransitionCurtainFeedbacks.PlayFeedbacks();
            await UniTask.WaitUntil(() => !TransitionCurtainFeedbacks.IsPlaying);

            if (openImmediately)
            {
                TransitionCurtainFeedbacks.SkipToTheEnd();
            }
        }

        private void ForceOpenCurtain()
        {
            Curtain.enabled = false;
            Color colorClone = Curtain.color;
            colorClone.a = 0;
            Curtain.color = colorClone;
        }
    }
}
