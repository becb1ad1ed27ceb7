/*
 * Swaps between alternate visual forms of the nexus so that one form's GameObject is shown at a
 * time. Start builds a lookup from each listed NexusStyle value to its Inspector-assigned object.
 * ChangeStyle hides the current form and shows the mapped one, so CurrentForm must be assigned and
 * Start must have run before any call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Taste
{
    public class NexusVisuals : MonoBehaviour
    {
        [field: SerializeField] public GameObject Normal { get; private set; }
        [field: SerializeField] public GameObject WaterRuins { get; private set; }
        [field: SerializeField] public GameObject Promenade { get; private set; }
        [field: SerializeField] public GameObject RedCity { get; private set; }
        [field: SerializeField] public GameObject GraveyardForest { get; private set; }

        public Dictionary<NexusStyle, GameObject> NexusForms { get; private set; }
        [field: SerializeField] public GameObject CurrentForm { get; private set; }

        /// <summary>
        /// If a style has no entry, the indexer throws after the old form has been hidden. In that
        /// case CurrentForm keeps the hidden object and nothing is shown.
        /// </summary>
        public void ChangeStyle(NexusStyle style)
        {
            CurrentForm.SetActive(false);
            CurrentForm = NexusForms[style];
            CurrentForm.SetActive(true);
        }

        void Start()
        {
            // Built in Start rather than serialized, since Unity doesn't serialize dictionaries;
            // until then NexusForms is null.
            NexusForms = new()
            {
                { NexusStyle.Normal, Normal },
                { NexusStyle.WaterRuins, WaterRuins },
                { NexusStyle.Promenade, Promenade },
                { NexusStyle.RedCity, RedCity },
                { NexusStyle.GraveyardForest, GraveyardForest },
            };
        }
    }
}
