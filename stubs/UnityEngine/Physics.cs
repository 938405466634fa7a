// Stand-in for the Unity engine, not the engine: 2D bodies moved on fixed steps, contacts between axis-aligned
// circles and boxes, and the overlap and ray queries the scripts in src/ make. No gravity, no push-apart.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float drag;
        internal Vector2 force;
        internal Vector2? target;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>Moves the body there on the next fixed step.</summary>
        public void MovePosition(Vector2 p) => target = p;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f;
            else force += f;
        }

        /// <summary>The force turned by the body's rotation.</summary>
        public void AddRelativeForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force) => AddForce(transform.rotation * (Vector3)f, mode);

        internal void Step(float dt)
        {
            if (target.HasValue)
            {
                position = target.Value;
                target = null;
            }
            else
            {
                velocity += force * dt;
                velocity *= 1 / (1 + drag * dt);
                position += velocity * dt;
            }
            force = Vector2.zero;
            if (angularVelocity != 0) transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>The body on this object or the nearest parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal Vector2 Center => transform.position;
        internal abstract bool OverlapsCircle(Vector2 c, float r);
        internal abstract bool OverlapsBox(Vector2 c, Vector2 half);
        internal abstract bool Overlaps(Collider2D other);
        /// <summary>Distance along the unit direction d to the shape, 0 when the origin is inside, or -1.</summary>
        internal abstract float Cast(Vector2 o, Vector2 d);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal override bool OverlapsCircle(Vector2 c, float r) => (Center - c).magnitude < WorldRadius + r;
        internal override bool OverlapsBox(Vector2 c, Vector2 half) => BoxCollider2D.BoxCircle(c, half, Center, WorldRadius);
        internal override bool Overlaps(Collider2D other) => other.OverlapsCircle(Center, WorldRadius);

        internal override float Cast(Vector2 o, Vector2 d)
        {
            Vector2 m = o - Center;
            float r = WorldRadius;
            float c = m.sqrMagnitude - r * r;
            if (c <= 0) return 0;
            float b = m.x * d.x + m.y * d.y;
            float disc = b * b - c;
            if (b > 0 || disc < 0) return -1;
            return -b - MathF.Sqrt(disc);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 Half
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(size.x * Math.Abs(s.x) / 2, size.y * Math.Abs(s.y) / 2);
            }
        }

        internal static bool BoxCircle(Vector2 c, Vector2 half, Vector2 p, float r)
        {
            float dx = p.x - Mathf.Clamp(p.x, c.x - half.x, c.x + half.x);
            float dy = p.y - Mathf.Clamp(p.y, c.y - half.y, c.y + half.y);
            return dx * dx + dy * dy < r * r || (dx == 0 && dy == 0);
        }

        internal override bool OverlapsCircle(Vector2 c, float r) => BoxCircle(Center, Half, c, r);

        internal override bool OverlapsBox(Vector2 c, Vector2 half) =>
            Math.Abs(Center.x - c.x) < Half.x + half.x && Math.Abs(Center.y - c.y) < Half.y + half.y;

        internal override bool Overlaps(Collider2D other) => other.OverlapsBox(Center, Half);

        internal override float Cast(Vector2 o, Vector2 d)
        {
            Vector2 lo = Center - Half, hi = Center + Half;
            float tMin = 0, tMax = float.MaxValue;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float l = axis == 0 ? lo.x : lo.y, h = axis == 0 ? hi.x : hi.y;
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < l || oa > h) return -1;
                    continue;
                }
                float t1 = (l - oa) / da, t2 = (h - oa) / da;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return -1;
            }
            return tMin;
        }
    }

    /// <summary>What one side of a contact learns of the other.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        static HashSet<long> touching = new HashSet<long>();

        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            foreach (Collider2D c in EngineLoop.Live<Collider2D>())
                if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0) yield return c;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<Collider2D>();
            foreach (Collider2D c in Colliders(layerMask))
                if (c.OverlapsCircle(point, radius)) hits.Add(c);
            return hits.ToArray();
        }

        /// <summary>
        /// The angle argument is ignored in this stub, unlike Unity, which rotates the box by it.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<Collider2D>();
            foreach (Collider2D c in Colliders(layerMask))
                if (c.OverlapsBox(point, size / 2)) hits.Add(c);
            return hits.ToArray();
        }

        /// <summary>The nearest collider on the masked layers along the ray; one the ray starts in is hit at 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var best = new RaycastHit2D { distance = float.MaxValue };
            Vector2 d = direction.normalized;
            if (d == Vector2.zero) return default;
            foreach (Collider2D c in Colliders(layerMask))
            {
                float t = c.Cast(origin, d);
                if (t >= 0 && t <= distance && t < best.distance)
                {
                    best = new RaycastHit2D { collider = c, distance = t };
                }
            }
            return best.collider != null ? best : default;
        }

        internal static void Reset() => touching = new HashSet<long>();

        /// <summary>Moves every body, then reports each pair that began to overlap.</summary>
        internal static void Step(float dt)
        {
            // Only the Enter messages are ever sent here; Unity also sends the Stay and Exit
            // messages for trigger and collision contacts.
            foreach (Rigidbody2D rb in EngineLoop.Live<Rigidbody2D>()) rb.Step(dt);

            var colliders = new List<Collider2D>();
            var bodies = new List<Rigidbody2D>();
            foreach (Collider2D c in EngineLoop.Live<Collider2D>())
            {
                if (!c.enabled) continue;
                colliders.Add(c);
                bodies.Add(c.attachedRigidbody);
            }
            var now = new HashSet<long>();
            var began = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider2D a = colliders[i];
                Rigidbody2D ra = bodies[i];
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D b = colliders[j];
                    Rigidbody2D rb = bodies[j];
                    if ((ra == null && rb == null) || (ra != null && ra == rb) || !a.Overlaps(b)) continue;
                    long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
                    now.Add(key);
                    if (!touching.Contains(key)) began.Add((a, b));
                }
            }
            touching = now;
            foreach ((Collider2D a, Collider2D b) in began)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Notify(a, "OnTriggerEnter2D", b);
                    Notify(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Notify(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Notify(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
        }

        /// <summary>Sent to every script on the collider's object and on its body's object.</summary>
        static void Notify(Collider2D self, string message, object arg)
        {
            if (self.destroyed) return;
            GameObject own = self.gameObject;
            Rigidbody2D rb = self.attachedRigidbody;
            foreach (MonoBehaviour mb in own.GetComponents<MonoBehaviour>()) EngineLoop.Send(mb, message, arg);
            if (rb != null && rb.gameObject != own)
                foreach (MonoBehaviour mb in rb.gameObject.GetComponents<MonoBehaviour>()) EngineLoop.Send(mb, message, arg);
        }
    }
}
