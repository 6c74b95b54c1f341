// Stand-in for the game engine's 2D physics (UnityEngine): box colliders, dynamic, kinematic and
// static bodies, casts, point queries and contact messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class PhysicsMaterial2D : Object { }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float gravityScale = 1;
        internal Vector2? moveTarget;

        public Vector2 position => transform.position;

        /// <summary>The body moves there in the next physics step.</summary>
        public void MovePosition(Vector2 position) => moveTarget = position;

        /// <summary>Sweeps the body's colliders and lists every collider met within distance,
        /// triggers included.</summary>
        public int Cast(Vector2 direction, List<RaycastHit2D> results, float distance)
        {
            results.Clear();
            Vector2 dir = direction.normalized;
            List<BoxCollider2D> all = Physics2D.Colliders();
            foreach (BoxCollider2D own in all.Where(c => c.attachedRigidbody == this))
            {
                foreach (BoxCollider2D other in all.Where(c => c.attachedRigidbody != this))
                {
                    if (Physics2D.Sweep(own.bounds, other.bounds, dir, distance) && !results.Any(r => r.collider == other))
                    {
                        // Only the collider is set on each hit; Unity's cast also fills the point,
                        // normal, distance and fraction of every hit.
                        results.Add(new RaycastHit2D { collider = other });
                    }
                }
            }
            return results.Count;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>The nearest body on this object or a parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                var abs = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), 1);
                return new Bounds(transform.position + Vector3.Scale(scale, offset), Vector3.Scale(abs, size));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        /// <summary>The hit collider's body's transform when it has one, else the collider's own.</summary>
        public Transform transform => collider == null ? null : (collider.attachedRigidbody?.transform ?? collider.transform);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        const float Gravity = -9.81f;
        /// <summary>Moving bodies stop this far from solid colliders, as the engine's contact offset.</summary>
        const float Gap = 0.01f;
        internal static readonly HashSet<(int, int)> contacts = new HashSet<(int, int)>();

        internal static List<BoxCollider2D> Colliders() =>
            Engine.AllObjects().SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();

        /// <summary>Only the point query the game makes: direction zero finds a collider holding the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            // Direction and distance are ignored here, so every call is a point query; Unity's
            // Raycast casts a ray along the direction up to the distance.
            BoxCollider2D hit = Colliders().LastOrDefault(c => Overlap(c.bounds, new Bounds(origin, new Vector3()), 0));
            return new RaycastHit2D { collider = hit };
        }

        /// <summary>Whether box a, moved along dir by up to distance, meets box b.</summary>
        internal static bool Sweep(Bounds a, Bounds b, Vector2 dir, float distance)
        {
            Vector3 min = b.min - a.size / 2, max = b.max + a.size / 2, c = a.center;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float d = axis == 0 ? dir.x : dir.y, p = axis == 0 ? c.x : c.y;
                float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                if (Math.Abs(d) < 1e-6f)
                {
                    if (p <= lo + 1e-5f || p >= hi - 1e-5f) return false;
                    continue;
                }
                float t1 = (lo - p) / d, t2 = (hi - p) / d;
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit && exit > 1e-5f && enter <= distance;
        }

        static bool Overlap(Bounds a, Bounds b, float margin) =>
            a.min.x < b.max.x + margin && b.min.x < a.max.x + margin && a.min.y < b.max.y + margin && b.min.y < a.max.y + margin;

        internal static void Step(float dt)
        {
            List<BoxCollider2D> colliders = Colliders();
            List<Rigidbody2D> bodies = Engine.AllObjects().SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList();
            foreach (Rigidbody2D body in bodies.Where(b => b.bodyType == RigidbodyType2D.Dynamic))
            {
                // Bodies here have no mass, friction or bounce: a blocked axis only clamps the
                // move to Gap and zeroes that velocity component, whereas Unity's solver resolves
                // contacts using those properties.
                body.velocity.y += Gravity * body.gravityScale * dt;
                Vector2 delta = body.moveTarget.HasValue ? body.moveTarget.Value - body.position : body.velocity * dt;
                for (int axis = 0; axis < 2; axis++)
                {
                    float want = axis == 0 ? delta.x : delta.y;
                    float allowed = Limit(body, colliders, axis, want);
                    if (Math.Abs(allowed) < Math.Abs(want) - 1e-6f)
                    {
                        if (axis == 0) body.velocity.x = 0; else body.velocity.y = 0;
                    }
                    body.transform.position += axis == 0 ? new Vector3(allowed, 0) : new Vector3(0, allowed);
                }
            }
            foreach (Rigidbody2D body in bodies.Where(b => b.bodyType == RigidbodyType2D.Kinematic))
            {
                body.transform.position += (Vector3)(body.moveTarget.HasValue ? body.moveTarget.Value - body.position : body.velocity * dt);
            }
            foreach (Rigidbody2D body in bodies) body.moveTarget = null;
            Contacts(colliders);
        }

        /// <summary>How far the body may move along the axis before it comes within Gap of a solid collider.</summary>
        static float Limit(Rigidbody2D body, List<BoxCollider2D> colliders, int axis, float want)
        {
            if (want == 0) return 0;
            float allowed = Math.Abs(want);
            foreach (BoxCollider2D own in colliders.Where(c => c.attachedRigidbody == body && !c.isTrigger))
            {
                Bounds a = own.bounds;
                foreach (BoxCollider2D other in colliders.Where(c => !c.isTrigger && c.attachedRigidbody != body))
                {
                    Bounds b = other.bounds;
                    bool across = axis == 0
                        ? a.min.y < b.max.y - 1e-5f && b.min.y < a.max.y - 1e-5f
                        : a.min.x < b.max.x - 1e-5f && b.min.x < a.max.x - 1e-5f;
                    if (!across) continue;
                    float ahead = axis == 0
                        ? (want > 0 ? b.min.x - a.max.x : a.min.x - b.max.x)
                        : (want > 0 ? b.min.y - a.max.y : a.min.y - b.max.y);
                    if (ahead >= -1e-4f) allowed = Math.Min(allowed, Math.Max(0, ahead - Gap));
                }
            }
            return Math.Sign(want) * allowed;
        }

        /// <summary>Sends the enter messages for pairs that start touching: solid pairs within the gap
        /// (one of them dynamic), trigger pairs when they overlap (one of them moving).</summary>
        static void Contacts(List<BoxCollider2D> colliders)
        {
            // Only enter messages are sent here; Unity also sends stay and exit messages for
            // collisions and triggers.
            var now = new HashSet<(int, int)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra != null && ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool moving = Moves(ra, trigger) || Moves(rb, trigger);
                    if (!moving || !Overlap(a.bounds, b.bounds, trigger ? -1e-4f : Gap + 1e-3f)) continue;
                    var key = (Math.Min(a.id, b.id), Math.Max(a.id, b.id));
                    now.Add(key);
                    if (contacts.Contains(key)) continue;
                    Send(a, b, trigger);
                    Send(b, a, trigger);
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static bool Moves(Rigidbody2D body, bool trigger) =>
            body != null && (body.bodyType == RigidbodyType2D.Dynamic || trigger && body.bodyType == RigidbodyType2D.Kinematic);

        static void Send(BoxCollider2D self, BoxCollider2D other, bool trigger)
        {
            object arg = trigger ? other : new Collision2D { gameObject = (other.attachedRigidbody?.gameObject ?? other.gameObject) };
            var targets = new[] { self.gameObject, self.attachedRigidbody?.gameObject }.Where(g => g != null).Distinct();
            foreach (MonoBehaviour m in targets.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                Engine.Call(m, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", arg);
            }
        }
    }
}
