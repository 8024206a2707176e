// Stand-in for Unity's physics (UnityEngine), not a physics engine: colliders are axis-aligned boxes
// (rotation ignored), bodies fall, take forces at mass 1 and are pushed out of solid boxes the shortest
// way. Only the members that src/ calls, plus Collider's box and trigger flag for the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);
        public bool isTrigger;

        /// <summary>The Rigidbody on this object or on a parent.</summary>
        internal Rigidbody body
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }

        /// <summary>
        /// localScale is ignored too, unlike a Unity BoxCollider, whose box grows with the object's
        /// scale.
        /// </summary>
        internal Vector3 min => transform.position + center - size * 0.5f;
        internal Vector3 max => transform.position + center + size * 0.5f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// Kept but never applied, so a body never turns, unlike in Unity.
        /// </summary>
        public Vector3 angularVelocity;
        public bool useGravity = true;
        Vector3 force;

        public void AddForce(Vector3 f) => force = force + f;

        internal void Move(float dt)
        {
            if (useGravity) velocity = velocity + Physics.gravity * dt;
            velocity = velocity + force * dt;
            force = Vector3.zero;
            transform.position = transform.position + velocity * dt;
        }
    }

    public class Collision
    {
        public Transform transform { get; }
        internal Collision(Transform other) { transform = other; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();

        internal static void Clear()
        {
            contacts.Clear();
            triggers.Clear();
        }

        /// <summary>How far a must move, along one axis, to leave b; null when they do not overlap.</summary>
        static Vector3? Push(Collider a, Collider b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            float[] out1 = { bmax.x - amin.x, bmax.y - amin.y, bmax.z - amin.z };
            float[] out2 = { bmin.x - amax.x, bmin.y - amax.y, bmin.z - amax.z };
            if (out1.Any(d => d <= 0f) || out2.Any(d => d >= 0f)) return null;
            int axis = 0;
            float best = float.MaxValue, move = 0f;
            for (int i = 0; i < 3; i++)
            {
                float d = out1[i] < -out2[i] ? out1[i] : out2[i];
                if (Math.Abs(d) < best) { best = Math.Abs(d); move = d; axis = i; }
            }
            return new Vector3(axis == 0 ? move : 0f, axis == 1 ? move : 0f, axis == 2 ? move : 0f);
        }

        /// <summary>One fixed step: bodies move and are pushed out, then collision and trigger messages.</summary>
        internal static void Step(float dt)
        {
            var colliders = Engine.Active<Collider>();
            var touching = new HashSet<(Collider, Collider)>();
            foreach (var rb in Engine.Active<Rigidbody>())
            {
                rb.Move(dt);
                foreach (var own in colliders.Where(c => !c.isTrigger && c.body == rb))
                    foreach (var other in colliders.Where(c => !c.isTrigger && c.body != rb))
                    {
                        if (Push(own, other) is not Vector3 push) continue;
                        rb.transform.position = rb.transform.position + push;
                        var v = rb.velocity;
                        // Only the velocity into the box is cut, with no bounce and no friction,
                        // unlike Unity's default physic material, which has friction.
                        if (push.x * v.x < 0f) v.x = 0f;
                        if (push.y * v.y < 0f) v.y = 0f;
                        if (push.z * v.z < 0f) v.z = 0f;
                        rb.velocity = v;
                        touching.Add((own, other));
                        if (contacts.Contains((own, other))) continue;
                        // Only OnCollisionEnter is sent; Unity also sends OnCollisionStay and
                        // OnCollisionExit.
                        own.gameObject.Send("OnCollisionEnter", new Collision(other.transform));
                        other.gameObject.Send("OnCollisionEnter", new Collision(own.transform));
                    }
            }
            contacts = touching;

            var overlapping = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ab = a.body, bb = b.body;
                    if ((a.isTrigger || b.isTrigger) && (ab != null || bb != null) && ab != bb && Push(a, b) != null)
                        overlapping.Add((a, b));
                }
            // A pair whose collider was switched off or destroyed ends with no message, as in Unity.
            foreach (var (a, b) in triggers.Where(p => !overlapping.Contains(p) && colliders.Contains(p.Item1) && colliders.Contains(p.Item2)))
                Message("OnTriggerExit", a, b);
            foreach (var (a, b) in overlapping)
                Message(triggers.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter", a, b);
            triggers = overlapping;
        }

        static void Message(string message, Collider a, Collider b)
        {
            a.gameObject.Send(message, b);
            b.gameObject.Send(message, a);
        }

        /// <summary>The nearest active collider, triggers included, on a layer in the mask; none when the origin is inside.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var dir = direction * (1f / direction.magnitude);
            float best = maxDistance;
            foreach (var c in Engine.Active<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
                float[] lo = { c.min.x, c.min.y, c.min.z }, hi = { c.max.x, c.max.y, c.max.z };
                for (int i = 0; i < 3; i++)
                {
                    if (d[i] == 0f)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i]) exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter >= 0f && enter <= exit && enter <= best)
                {
                    best = enter;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
