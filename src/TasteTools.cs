/*
 * Shared helpers: a fixed table from direction to unit vector, and lookups from a 2D collider to
 * its PuppetController and owning Player. Thin wrappers over Unity's Debug logging are also
 * provided. The lookups go through the collider's attached Rigidbody2D, and they log an error and
 * return null when a link in that chain is missing.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;

namespace Taste
{
    public static class TasteTools
    {
        /// <summary>
        /// Uses Unity's y-up convention; for example, North is (0, 1) and East is (1, 0).
        /// </summary>
        public static Dictionary<CardinalDirection, Vector2> DirectionToVector { get; private set; } = new Dictionary<CardinalDirection, Vector2>
        {
            { CardinalDirection.North, Vector2.up },
            { CardinalDirection.East, Vector2.right },
            { CardinalDirection.South, Vector2.down },
            { CardinalDirection.West, Vector2.left }
        };


        // PUPPET STUFF
        public static PuppetController FindPuppet(Collider2D collision)
        {
            if (!collision)
            {
                LogError("No collider given.");
                return null;
            }

            Rigidbody2D rigidbody = collision.attachedRigidbody;
            if (!rigidbody)
            {
                LogError("No rigidbody attached to this collider.");
                return null;
            }

            // Returns null without logging when the rigidbody's object has no PuppetController.
            return rigidbody.GetComponent<PuppetController>();
        }

        public static Player FindPuppetPlayer(PuppetController puppet)
        {
            if (!puppet)
            {
                LogError("No puppet given.");
                return null;
            }

            // The Player is read from the puppet's Owner, not from the puppet itself.
            return puppet.Owner.GetComponent<Player>();
        }

        public static Player FindPuppetPlayer(Collider2D collision)
        {
            if (!collision)
            {
                LogError("No collider given.");
                return null;
            }

            // When the collider has no rigidbody, FindPuppet logs an error and returns null, and
            // the overload above then logs a second error.
            return FindPuppetPlayer(FindPuppet(collision));
        }


        // MISC STUFF
        public static void LogMessage(string message) 
        {
            Debug.Log(message);
        }

        public static void LogWarning(string message)
        {
            Debug.LogWarning(message);
        }

        public static void LogError(string message)
        {
            Debug.LogError(message);
        }
    }
}
