// Stand-in for Unity's 2D physics (Rigidbody2D, the 2D colliders, Collision2D, Physics2D) and
// the bit of 3D physics the game asks for (BoxCollider, Physics.Raycast). Plain: bodies take
// forces and drag, circles and axis-aligned boxes overlap, a dynamic body bounces off a solid
// collider; a solid polygon is a rim (the hole's) that keeps a body on the side it is on.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// angularVelocity is stored but never applied, and Step adds no gravity, unlike Unity,
        /// which turns bodies by it and pulls them by gravity.
        /// </summary>
        public float angularVelocity, drag, mass = 1;
        public bool isKinematic, simulated = true;
        internal Vector2 force;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force) { force += f; }

        internal bool dynamic { get { return simulated && !isKinematic && gameObject.activeInHierarchy; } }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
                return null;
            }
        }

        internal Vector2 center { get { return transform.position; } }
        internal virtual Vector2 half { get { return Vector2.zero; } }
        internal float worldRadius { get { return half.x; } }
        internal bool circle { get { return this is CircleCollider2D; } }

        public bool IsTouching(Collider2D other) { return Physics2D.Gap(this, other, out _) <= Physics2D.touch; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 half { get { Vector3 s = transform.lossyScale; float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); return new Vector2(r, r); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// Boxes stay axis-aligned because rotation is ignored, where Unity's boxes turn with their
        /// transform.
        /// </summary>
        internal override Vector2 half { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
    }

    /// <summary>
    /// A polygon is read as a box of size, not as points, and Bounce keeps a body whose centre is
    /// inside it within its rim.
    /// </summary>
    public class PolygonCollider2D : BoxCollider2D { }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider?.transform; } }
        public float distance { get; internal set; }
        public Vector2 point { get; internal set; }
    }

    public static class Physics2D
    {
        internal const float touch = 0.01f;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static IEnumerable<Collider2D> Colliders()
        {
            return Engine.Live<Collider2D>().Where(c => c.enabled);
        }

        /// <summary>Distance between the shapes (0 or less when they overlap), and the way from b to a.</summary>
        internal static float Gap(Collider2D a, Collider2D b, out Vector2 normal)
        {
            if (b.circle && !a.circle)
            {
                float g = Gap(b, a, out normal);
                normal = normal * -1;
                return g;
            }
            Vector2 ca = a.center, cb = b.center, ha = a.half, hb = b.half;
            if (a.circle)
            {
                Vector2 near = b.circle ? cb : new Vector2(Math.Clamp(ca.x, cb.x - hb.x, cb.x + hb.x), Math.Clamp(ca.y, cb.y - hb.y, cb.y + hb.y));
                Vector2 d = ca - near;
                float length = d.magnitude;
                if (length > 1e-6f)
                {
                    normal = d / length;
                    return length - a.worldRadius - (b.circle ? b.worldRadius : 0);
                }
            }
            float dx = Math.Abs(ca.x - cb.x) - ha.x - hb.x, dy = Math.Abs(ca.y - cb.y) - ha.y - hb.y;
            normal = dx > dy ? new Vector2(Math.Sign(ca.x - cb.x), 0) : new Vector2(0, Math.Sign(ca.y - cb.y));
            return Math.Max(dx, dy);
        }

        internal static void Step(float dt)
        {
            var bodies = Engine.Live<Rigidbody2D>().Where(b => b.dynamic).ToList();
            float longest = bodies.Select(b => b.velocity.magnitude * dt).DefaultIfEmpty(0).Max();
            int steps = Math.Max(1, (int)Math.Ceiling(longest / 0.1f));
            foreach (var body in bodies)
            {
                body.velocity += body.force / body.mass * dt;
                body.force = Vector2.zero;
                body.velocity = body.velocity * (1 / (1 + body.drag * dt));
            }
            for (int i = 0; i < steps; i++)
            {
                foreach (var body in bodies)
                    body.transform.position += (Vector3)(body.velocity * (dt / steps));
                Contacts();
            }
        }

        static void Contacts()
        {
            var all = Colliders().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // Any pair with a body on one side reacts, where Unity makes no contact
                    // between a kinematic body and a static collider.
                    if ((ra == null && rb == null) || ra == rb || Gap(a, b, out _) > touch) continue;
                    now.Add((a, b));
                    bool fresh = !contacts.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.Send(a.gameObject, fresh ? "OnTriggerEnter2D" : "OnTriggerStay2D", b);
                        Engine.Send(b.gameObject, fresh ? "OnTriggerEnter2D" : "OnTriggerStay2D", a);
                        continue;
                    }
                    Bounce(ra, a, b);
                    Bounce(rb, b, a);
                    // Only OnCollisionEnter2D is sent for solid contacts; Unity also sends
                    // OnCollisionStay2D and OnCollisionExit2D.
                    if (!fresh) continue;
                    Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            foreach (var (a, b) in contacts.Except(now))
                if ((a.isTrigger || b.isTrigger) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Engine.Send(a.gameObject, "OnTriggerExit2D", b);
                    Engine.Send(b.gameObject, "OnTriggerExit2D", a);
                }
            contacts = now;
        }

        static void Bounce(Rigidbody2D body, Collider2D self, Collider2D other)
        {
            if (body == null || !body.dynamic || other.attachedRigidbody == body) return;
            Vector2 c = self.center, oc = other.center, h = other.half;
            if (other is PolygonCollider2D && Math.Abs(c.x - oc.x) < h.x && Math.Abs(c.y - oc.y) < h.y)
            {
                float r = self.worldRadius;
                Vector2 p = new Vector2(Math.Clamp(c.x, oc.x - h.x + r, oc.x + h.x - r), Math.Clamp(c.y, oc.y - h.y + r, oc.y + h.y - r));
                if (p.x != c.x) body.velocity.x = -body.velocity.x;
                if (p.y != c.y) body.velocity.y = -body.velocity.y;
                body.transform.position += (Vector3)(p - c);
                return;
            }
            float gap = Gap(self, other, out Vector2 n);
            if (gap < 0) body.transform.position += (Vector3)(n * -gap);
            float along = Vector2.Dot(body.velocity, n);
            // The bounce is fully elastic, with no mass, friction or material, whereas Unity's
            // default material does not bounce.
            if (along < 0) body.velocity -= n * (2 * along);
        }

        /// <summary>
        /// The direction is used as given, and the circle test in Enter holds only for a unit
        /// direction, while Unity normalizes it.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            var hits = new List<RaycastHit2D>();
            foreach (var c in Colliders())
            {
                float t = Enter(origin, direction, c);
                if (t <= distance) hits.Add(new RaycastHit2D { collider = c, distance = t, point = origin + direction * t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static float Enter(Vector2 o, Vector2 d, Collider2D c)
        {
            Vector2 m = o - c.center, h = c.half;
            if (c.circle)
            {
                float r = c.worldRadius, b = Vector2.Dot(m, d), k = m.sqrMagnitude - r * r;
                if (k <= 1e-4f) return 0;
                float disc = b * b - k;
                return disc < 0 || b > 0 ? float.MaxValue : -b - Mathf.Sqrt(disc);
            }
            return Physics.Slab(new[] { m.x, m.y }, new[] { d.x, d.y }, new[] { h.x, h.y });
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (var box in Engine.Live<BoxCollider>())
            {
                Vector3 m = ray.origin - box.transform.position, d = ray.direction, s = box.size;
                // The box is sized by size alone, with no centre offset, scale or rotation from
                // its transform, unlike Unity's BoxCollider.
                float t = Slab(new[] { m.x, m.y, m.z }, new[] { d.x, d.y, d.z }, new[] { s.x / 2, s.y / 2, s.z / 2 });
                if (t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { transform = box.transform, point = ray.GetPoint(t), distance = t };
                }
            }
            return hitInfo.transform != null;
        }

        /// <summary>Where a ray from m (relative to a box's centre) along d enters a box of half sizes h; 0 when it starts inside.</summary>
        internal static float Slab(float[] m, float[] d, float[] h)
        {
            float near = float.MinValue, far = float.MaxValue;
            for (int i = 0; i < m.Length; i++)
            {
                if (Math.Abs(d[i]) < 1e-7f)
                {
                    if (Math.Abs(m[i]) > h[i] + 1e-4f) return float.MaxValue;
                    continue;
                }
                float t1 = (-h[i] - m[i]) / d[i], t2 = (h[i] - m[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (far < 0 || near > far) return float.MaxValue;
            return near <= 1e-4f ? 0 : near;
        }
    }
}
