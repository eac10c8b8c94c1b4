// A stand-in for the Unity engine's 2D physics: bodies, colliders, queries and one plain physics step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;

        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force / mass;
    }

    public abstract class Collider2D : Behaviour
    {
        internal const float Touch = 1e-3f;
        public bool isTrigger;
        public Vector2 offset;

        internal Rigidbody2D body
        {
            get
            {
                for (Transform t = transform; t; t = t.parent)
                {
                    Rigidbody2D b = t.GetComponent<Rigidbody2D>();
                    if (b) return b;
                }
                return null;
            }
        }

        internal Vector2 center => transform.TransformPoint(offset);
        internal float angle => transform.eulerAngles.z * (float)Math.PI / 180f;

        internal abstract Vector2 Half();
        internal abstract float Enter(Vector2 start, Vector2 end);
        internal abstract bool Overlaps(Vector2 boxCenter, Vector2 boxHalf);

        internal static Vector2 Turn(Vector2 v, float radians)
        {
            float c = (float)Math.Cos(radians), s = (float)Math.Sin(radians);
            return new Vector2(c * v.x - s * v.y, s * v.x + c * v.y);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        Vector2 extent => new Vector2(Math.Abs(size.x * transform.lossyScale.x) / 2, Math.Abs(size.y * transform.lossyScale.y) / 2);

        internal override Vector2 Half()
        {
            float c = Math.Abs((float)Math.Cos(angle)), s = Math.Abs((float)Math.Sin(angle));
            return new Vector2(c * extent.x + s * extent.y, s * extent.x + c * extent.y);
        }

        internal override float Enter(Vector2 start, Vector2 end)
        {
            Vector2 p = Turn(start - center, -angle), d = Turn(end - center, -angle) - p;
            float[] from = { p.x, p.y }, step = { d.x, d.y }, half = { extent.x + Touch, extent.y + Touch };
            float first = 0, last = 1;
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(step[i]) < 1e-9f)
                {
                    if (Math.Abs(from[i]) > half[i]) return -1;
                    continue;
                }
                float a = (-half[i] - from[i]) / step[i], b = (half[i] - from[i]) / step[i];
                first = Math.Max(first, Math.Min(a, b));
                last = Math.Min(last, Math.Max(a, b));
                if (first > last) return -1;
            }
            return first;
        }

        internal override bool Overlaps(Vector2 boxCenter, Vector2 boxHalf)
        {
            Vector2 u = Turn(Vector2.right, angle), v = Turn(Vector2.up, angle), gap = boxCenter - center;
            foreach (Vector2 n in new[] { Vector2.right, Vector2.up, u, v })
            {
                float reach = boxHalf.x * Math.Abs(n.x) + boxHalf.y * Math.Abs(n.y)
                            + extent.x * Math.Abs(Dot(n, u)) + extent.y * Math.Abs(Dot(n, v));
                if (Math.Abs(Dot(n, gap)) > reach + Touch) return false;
            }
            return true;
        }

        static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        float scaled => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y)) + Touch;

        internal override Vector2 Half() => new Vector2(scaled - Touch, scaled - Touch);

        internal override float Enter(Vector2 start, Vector2 end)
        {
            Vector2 p = start - center, d = end - start;
            float a = d.x * d.x + d.y * d.y, b = p.x * d.x + p.y * d.y, c = p.x * p.x + p.y * p.y - scaled * scaled;
            if (c <= 0) return 0;
            if (a < 1e-12f || b * b - a * c < 0) return -1;
            float t = (-b - (float)Math.Sqrt(b * b - a * c)) / a;
            return t >= 0 && t <= 1 ? t : -1;
        }

        internal override bool Overlaps(Vector2 boxCenter, Vector2 boxHalf)
        {
            Vector2 gap = center - boxCenter;
            Vector2 near = new Vector2(Math.Clamp(gap.x, -boxHalf.x, boxHalf.x), Math.Clamp(gap.y, -boxHalf.y, boxHalf.y));
            return (gap - near).magnitude <= scaled;
        }
    }

    public class Collision2D
    {
        public Transform transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        /// <summary>
        /// The mask defaults to every layer here, whereas Unity's default skips the Ignore Raycast
        /// layer.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = -1)
        {
            return Linecast(origin, origin + direction.normalized * distance, layerMask);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = -1)
        {
            Collider2D nearest = null;
            float best = float.MaxValue;
            foreach (Collider2D c in Colliders(layerMask))
            {
                float t = c.Enter(start, end);
                if (t >= 0 && t < best)
                {
                    best = t;
                    nearest = c;
                }
            }
            return Hit(nearest);
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask = -1)
        {
            // Angle, direction and distance are ignored here: the result is the first enabled
            // collider in the mask that overlaps the box at its origin, whereas Unity sweeps the
            // box and returns the nearest hit.
            return Hit(Colliders(layerMask).FirstOrDefault(c => c.Overlaps(origin, size / 2)));
        }

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        static RaycastHit2D Hit(Collider2D c)
        {
            if (!c) return new RaycastHit2D();
            return new RaycastHit2D { collider = c, transform = Side(c) };
        }

        static Transform Side(Collider2D c) => c.body ? c.body.transform : c.transform;

        static IEnumerable<Collider2D> Colliders(int layerMask = -1)
        {
            return Engine.Live<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D b in Engine.Live<Rigidbody2D>())
            {
                // Gravity is fixed at 9.81 downward here rather than read from a settable
                // Physics2D.gravity as in Unity.
                b.velocity.y -= 9.81f * b.gravityScale * dt;
                b.transform.position += (Vector3)(b.velocity * dt);
            }
            List<Collider2D> colliders = Colliders().ToList();
            foreach (Collider2D c in colliders.Where(c => !c.isTrigger && c.body))
            {
                foreach (Collider2D other in colliders)
                {
                    if (!other.isTrigger && Solid(c, other)) Separate(c, other);
                }
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector2 gap = Gap(a, b);
                    if (gap.x <= Collider2D.Touch && gap.y <= Collider2D.Touch && (a.body || b.body) && a.body != b.body && !Ignored(a, b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            // Only newly begun contacts are reported, and no Stay or Exit message is ever sent,
            // unlike Unity.
            List<(Collider2D, Collider2D)> entered = now.Where(p => !touching.Contains(p)).ToList();
            touching = now;
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                Tell(a, b);
                Tell(b, a);
            }
        }

        static bool Ignored(Collider2D a, Collider2D b) => ignored.Contains((a.gameObject.layer, b.gameObject.layer));

        /// <summary>
        /// A body here yields only to a collider without a body or to a body at least as heavy,
        /// while Unity shares collision impulses by mass.
        /// </summary>
        static bool Solid(Collider2D c, Collider2D other)
        {
            Rigidbody2D mine = c.body, theirs = other.body;
            return mine != theirs && (!theirs || theirs.mass >= mine.mass) && !Ignored(c, other);
        }

        /// <summary>
        /// Contacts are judged on axis-aligned bounds from Half, so rotated boxes and circles touch
        /// as their bounding rectangles, unlike Unity, which uses each true shape.
        /// </summary>
        static Vector2 Gap(Collider2D a, Collider2D b)
        {
            Vector2 d = a.center - b.center, reach = a.Half() + b.Half();
            return new Vector2(Math.Abs(d.x) - reach.x, Math.Abs(d.y) - reach.y);
        }

        /// <summary>
        /// Only c's body moves, straight out along the axis of least overlap, and it loses that
        /// velocity component with no bounce or friction.
        /// </summary>
        static void Separate(Collider2D c, Collider2D other)
        {
            Vector2 gap = Gap(c, other);
            if (gap.x >= 0 || gap.y >= 0) return;
            Rigidbody2D b = c.body;
            Vector2 d = c.center - other.center;
            if (gap.x > gap.y)
            {
                b.transform.position += new Vector3(d.x < 0 ? gap.x : -gap.x, 0, 0);
                b.velocity.x = 0;
            }
            else
            {
                b.transform.position += new Vector3(0, d.y < 0 ? gap.y : -gap.y, 0);
                b.velocity.y = 0;
            }
        }

        static void Tell(Collider2D self, Collider2D other)
        {
            object message = self.isTrigger || other.isTrigger ? other : new Collision2D { transform = Side(other) };
            string name = message is Collision2D ? "OnCollisionEnter2D" : "OnTriggerEnter2D";
            Engine.Send(self.gameObject, name, message);
            Rigidbody2D b = self.body;
            if (b && b.gameObject != self.gameObject) Engine.Send(b.gameObject, name, message);
        }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "Player", "Monster", "Object", "DeadPlayer", "DeadMonster", "Fist" };

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }
}
