// Stand-in for Unity's 2D physics data: bodies, box colliders, joints, and point and ray queries
// answered from the colliders' boxes. Nothing is simulated: the host reports contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        public float angularVelocity;
        /// <summary>Moves nothing: no physics is simulated.</summary>
        public void AddForce(Vector2 f) { }
        public void AddTorque(float t) { if (!isKinematic) angularVelocity += t / mass; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        protected virtual Vector2 LocalSize => Vector2.one;
        public bool OverlapPoint(Vector2 p)
        {
            var l = transform.InverseTransformPoint(p); var s = LocalSize;
            return Math.Abs(l.x - offset.x) <= s.x / 2 && Math.Abs(l.y - offset.y) <= s.y / 2;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        protected override Vector2 LocalSize => size;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
    }

    public class HingeJoint2D : AnchoredJoint2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public static implicit operator bool(RaycastHit2D h) => h.collider;
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> Colliders() =>
            Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled);

        public static Collider2D OverlapPoint(Vector2 p) => Colliders().FirstOrDefault(c => c.OverlapPoint(p));

        /// <summary>Every collider the segment from origin along dir for distance crosses, nearest first
        /// (sampled along the segment against each collider's shape).</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 dir, float distance = float.PositiveInfinity)
        {
            dir = dir.normalized;
            float len = float.IsInfinity(distance) ? 1000f : distance;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Colliders())
                for (int i = 0; i <= 100; i++)
                {
                    var p = origin + dir * (len * i / 100f);
                    if (c.OverlapPoint(p)) { hits.Add(new RaycastHit2D { collider = c, point = p, distance = len * i / 100f }); break; }
                }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}
