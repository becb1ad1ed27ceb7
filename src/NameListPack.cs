/*
 * Asset that wraps a serializable list of name strings, so the whole list is edited and shared as
 * one asset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Taste
{
    [CreateAssetMenu(fileName = "Name List Pack", menuName = "Yume/Data/Name List Pack")]
    public class NameListPack : ScriptableObject
    {
        [field: SerializeField] public NameList NameList { get; private set; }
    }

    /// <summary>
    /// Marked serializable so Unity stores it inline inside the pack asset.
    /// </summary>
    [System.Serializable]
    public class NameList
    {
        [field: SerializeField] public List<string> Names { get; private set; }
    }
}
