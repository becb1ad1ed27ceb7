/*
 * Hub that holds Inspector-assigned references to the game's directors and the player. On Start it
 * passes itself to the stage director, the transition director and the player so they can reach
 * each other through it. The narrative director, the music slot and the language are only held
 * here.
 */
using UnityEngine;

namespace Taste
{
    public class CoreDirector : MonoBehaviour
    {
        [field: SerializeField] public StageDirector StageDirector { get; private set; }
        [field: SerializeField] public NarrativeDirector NarrativeDirector { get; private set; }
        [field: SerializeField] public TransitionDirector TransitionDirector { get; private set; }
        [field: SerializeField] public TransitionDirector MusicDirector { get; private set; }
        [field: SerializeField] public UserLanguage Language { get; private set; }
        [field: SerializeField] public Player Player { get; private set; }

        private void Start()
        {
            Setup();
        }

        private void Setup()
        {
            // ?. on these Unity objects checks only for a null reference, so it doesn't skip an
            // object that has been destroyed but is still referenced.
            StageDirector?.Setup(this);
            TransitionDirector?.Setup(this);
            Player?.Setup(this);
        }
    }
}
