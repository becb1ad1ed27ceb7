/*
 * Holds two Ink JSON text assets and two private Ink Story fields.
 */
using Ink.Runtime;
using UnityEngine;

namespace Taste
{
	public class NarrativeDirector : MonoBehaviour
	{
		[SerializeField] private TextAsset narrativeAsset;
		[SerializeField] private TextAsset uiAsset;

		private Story narrative;
        private Story ui;
    }
}
