// Stand-in for the Unity engine (UnityEngine): 2D bodies and box colliders. Engine.Step moves bodies by
// their velocity and sends trigger messages; nothing blocks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();

        internal virtual Vector2 Extents => Vector2.zero;

        internal bool Contains(Vector2 point) => Overlaps(point, Vector2.zero);

        internal bool Overlaps(Collider2D other) => Overlaps(other.transform.position, other.Extents);

        private bool Overlaps(Vector2 centre, Vector2 extents)
        {
            Vector2 own = transform.position;
            return MathF.Abs(own.x - centre.x) <= Extents.x + extents.x && MathF.Abs(own.y - centre.y) <= Extents.y + extents.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new(1, 1);

        internal override Vector2 Extents => size * 0.5f;
    }

    public struct ContactFilter2D
    {
    }

    public static class Physics2D
    {
        /// <summary>
        /// Fills results with every enabled collider that holds the point.
        /// </summary>
        public static int OverlapPoint(Vector2 point, ContactFilter2D contactFilter, List<Collider2D> results)
        {
            results.Clear();
            results.AddRange(Engine.All<Collider2D>().FindAll(c => c.enabled && c.Contains(point)));
            return results.Count;
        }
    }
}
