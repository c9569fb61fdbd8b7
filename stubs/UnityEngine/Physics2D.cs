// Stand-in for Unity's 2D physics data: bodies, colliders with bounds, joints, and point and ray
// queries answered from collider bounds. Nothing is simulated: the host reports contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public float mass = 1f;
        public float gravityScale = 1f;
        public Vector2 velocity;
        public float angularVelocity;
        public bool simulated = true;
        public bool freezeRotation;
        public Vector2 position { get => transform.position; set => transform.position = value; }
        public void AddForce(Vector2 f) { if (!isKinematic) velocity += f / mass; }
        public void AddTorque(float t) { if (!isKinematic) angularVelocity += t / mass; }
        public void MovePosition(Vector2 p) => position = p;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        protected virtual Vector2 LocalSize => Vector2.one;
        /// <summary>The collider's world box: its local box through the object's scale and rotation.</summary>
        public Bounds bounds
        {
            get
            {
                var s = LocalSize; var b = new Bounds(transform.TransformPoint(offset), Vector3.zero);
                foreach (var c in new[] { new Vector2(-1, -1), new Vector2(-1, 1), new Vector2(1, -1), new Vector2(1, 1) })
                    b.Encapsulate(transform.TransformPoint(offset + Vector2.Scale(c, s) * 0.5f));
                return b;
            }
        }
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

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        protected override Vector2 LocalSize => new Vector2(radius * 2, radius * 2);
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        protected override Vector2 LocalSize => points.Length == 0 ? Vector2.one : new Vector2(points.Max(p => Math.Abs(p.x)) * 2, points.Max(p => Math.Abs(p.y)) * 2);
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public bool enableCollision;
        public float breakForce = float.PositiveInfinity;
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor, connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
    }

    public struct JointMotor2D { public float motorSpeed, maxMotorTorque; }
    public class HingeJoint2D : AnchoredJoint2D { public bool useMotor; public JointMotor2D motor; }
    public class FixedJoint2D : AnchoredJoint2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
        public Rigidbody2D rigidbody => collider ? collider.attachedRigidbody : null;
        public static implicit operator bool(RaycastHit2D h) => h.collider;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        static IEnumerable<Collider2D> Colliders() =>
            Engine.AllLiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled);

        public static Collider2D OverlapPoint(Vector2 p) => Colliders().FirstOrDefault(c => c.OverlapPoint(p));
        public static Collider2D[] OverlapPointAll(Vector2 p) => Colliders().Where(c => c.OverlapPoint(p)).ToArray();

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

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 dir, float distance = float.PositiveInfinity) => RaycastAll(origin, dir, distance).FirstOrDefault();
    }
}
