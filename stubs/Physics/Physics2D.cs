// Stand-in for Unity's 2D physics (UnityEngine): colliders are axis-aligned boxes, bodies fall under
// gravity and come to rest on colliders without a body of their own, overlaps send trigger and
// collision messages. No rotation, friction, bounce, joints or body-against-body response.
using System;
using System.Collections.Generic;
using System.Linq;
using Headless;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The world size of the box, given the absolute world scale.</summary>
        internal virtual Vector2 Size(Vector2 scale) => Vector2.zero;

        internal (Vector2 Min, Vector2 Max) Box
        {
            get
            {
                var s = transform.lossyScale;
                var scale = new Vector2(Math.Abs(s.x), Math.Abs(s.y));
                var c = (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
                var half = Size(scale) / 2;
                return (c - half, c + half);
            }
        }

        /// <summary>The Rigidbody2D on this collider's object or the nearest parent that has one.</summary>
        internal Rigidbody2D Body
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size(Vector2 s) => new Vector2(size.x * s.x, size.y * s.y);
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1);
        internal override Vector2 Size(Vector2 s) => new Vector2(size.x * s.x, size.y * s.y);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// In this stub a circle is tested as its bounding square, so things near its corners count
        /// as touching; Unity tests against the true circle.
        /// </summary>
        internal override Vector2 Size(Vector2 s) { var d = 2 * radius * Math.Max(s.x, s.y); return new Vector2(d, d); }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;
        internal bool moved;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>
        /// In this stub Force mode changes velocity at once, by force over mass times
        /// fixedDeltaTime; Unity applies the force during the next physics step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1);

        /// <summary>True while it moves: it has a velocity or the last step moved it.</summary>
        public bool IsAwake() => moved || velocity.sqrMagnitude > 0;
    }

    /// <summary>
    /// This stub only stores connectedBody and keeps no distance between the bodies, unlike Unity's
    /// joint.
    /// </summary>
    public class DistanceJoint2D : Component
    {
        public Rigidbody2D connectedBody;
    }

    public class Collision2D
    {
        /// <summary>The other side's collider.</summary>
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        const float Eps = 1e-4f;
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static Physics2D() { Engine.OnReset += () => touching.Clear(); }

        /// <summary>The enabled colliders of live, active objects.</summary>
        static List<Collider2D> Colliders() =>
            Engine.Live().SelectMany(g => g.GetComponents<Collider2D>()).Where(Usable).ToList();

        static bool Usable(Collider2D c) => c && c.enabled && Engine.IsLive(c.gameObject) && c.gameObject.activeInHierarchy;

        static bool Overlap((Vector2 Min, Vector2 Max) a, (Vector2 Min, Vector2 Max) b) =>
            a.Min.x <= b.Max.x + Eps && b.Min.x <= a.Max.x + Eps && a.Min.y <= b.Max.y + Eps && b.Min.y <= a.Max.y + Eps;

        static bool InMask(Collider2D c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;

        static IEnumerable<Collider2D> CircleHits(Vector2 point, float radius, int layerMask) =>
            Colliders().Where(c => InMask(c, layerMask)).Where(c =>
            {
                var b = c.Box;
                float dx = point.x - Mathf.Clamp(point.x, b.Min.x, b.Max.x), dy = point.y - Mathf.Clamp(point.y, b.Min.y, b.Max.y);
                return dx * dx + dy * dy <= radius * radius;
            });

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) =>
            CircleHits(point, radius, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            CircleHits(point, radius, layerMask).ToArray();

        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = -1)
        {
            var area = (new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y)),
                        new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y)));
            return Colliders().FirstOrDefault(c => InMask(c, layerMask) && Overlap(c.Box, area));
        }

        /// <summary>One step: bodies move and land, then overlaps send their messages.</summary>
        public static bool Simulate(float step)
        {
            var ground = Colliders().Where(c => !c.isTrigger && c.Body == null).ToList();
            foreach (var rb in Engine.Live().Select(g => g.GetComponent<Rigidbody2D>()).Where(rb => rb != null).ToList())
                Move(rb, step, ground);
            Contacts();
            return true;
        }

        static void Move(Rigidbody2D rb, float step, List<Collider2D> ground)
        {
            var own = rb.GetComponents<Collider2D>().Where(c => !c.isTrigger && Usable(c)).ToList();
            var before = own.Select(c => c.Box.Min.y).ToList();
            var start = rb.position;
            rb.velocity += gravity * rb.gravityScale * step;
            rb.position = start + rb.velocity * step;
            if (rb.velocity.y <= 0)
            {
                // Land on the highest ground top that a collider's bottom crossed this step.
                float lift = 0;
                for (int i = 0; i < own.Count; i++)
                {
                    var b = own[i].Box;
                    foreach (var g in ground)
                    {
                        var gb = g.Box;
                        if (b.Min.x < gb.Max.x && gb.Min.x < b.Max.x && before[i] >= gb.Max.y - Eps && b.Min.y < gb.Max.y)
                            lift = Math.Max(lift, gb.Max.y - b.Min.y);
                    }
                }
                if (lift > 0)
                {
                    rb.position += new Vector2(0, lift);
                    rb.velocity = new Vector2(rb.velocity.x, 0);
                }
            }
            rb.moved = (rb.position - start).sqrMagnitude > 1e-10f;
        }

        static void Contacts()
        {
            var all = Colliders();
            var bodies = all.Select(c => c.Body).ToList();
            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((bodies[i] != null || bodies[j] != null) && !ReferenceEquals(bodies[i], bodies[j]) && Overlap(all[i].Box, all[j].Box))
                        now.Add((all[i], all[j]));
            var was = touching;
            touching = new HashSet<(Collider2D, Collider2D)>();
            foreach (var (a, b) in now)
            {
                // A message earlier in this step may have switched a side off.
                if (!Usable(a) || !Usable(b)) continue;
                touching.Add((a, b));
                bool fresh = !was.Contains((a, b)) && !was.Contains((b, a));
                // In this stub nothing is sent when a pair stops touching, and touching colliders
                // get no OnCollisionStay2D; Unity sends both exit and stay messages.
                if (a.isTrigger || b.isTrigger)
                {
                    if (fresh) { Engine.SendAll(a.gameObject, "OnTriggerEnter2D", b); Engine.SendAll(b.gameObject, "OnTriggerEnter2D", a); }
                    Engine.SendAll(a.gameObject, "OnTriggerStay2D", b);
                    Engine.SendAll(b.gameObject, "OnTriggerStay2D", a);
                }
                else if (fresh)
                {
                    Engine.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Engine.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
        }
    }
}
