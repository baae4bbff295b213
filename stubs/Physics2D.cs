// Stand-in for Unity's 2D physics: colliders as axis-aligned boxes (an edge as thin boxes, a polygon as
// its bounds), Rigidbody2D moves, overlap queries with layer masks, and the trigger and collision
// messages of each step. No physics response: nothing pushes anything apart.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public struct LayerMask
    {
        static readonly List<string> builtIn = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "terrain", "hittable" };
        static List<string> names = new List<string>(builtIn);

        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        public static int NameToLayer(string name) => string.IsNullOrEmpty(name) ? -1 : names.IndexOf(name);
        public static int GetMask(params string[] layers) => layers.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | (1 << l));
        internal static void Add(string name) { if (!names.Contains(name)) names.Add(name); }
        internal static void Reset() => names = new List<string>(builtIn);
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;
        public void SetLayerMask(LayerMask mask) { layerMask = mask; useLayerMask = true; }
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
        public Vector2 point;
    }

    public class Collision2D
    {
        internal ContactPoint2D contact;
        public Collider2D collider { get; internal set; }
        /// <summary>
        /// The index is ignored and the single stored contact is always returned; Unity gives the
        /// contact at that index.
        /// </summary>
        public ContactPoint2D GetContact(int index) => contact;
    }

    internal struct Box
    {
        public float minX, minY, maxX, maxY;
        public Vector2 center => new Vector2((minX + maxX) / 2, (minY + maxY) / 2);
        public bool Overlaps(Box o) => minX < o.maxX && o.minX < maxX && minY < o.maxY && o.minY < maxY;
        public static Box Around(Vector2 c, Vector2 size) => new Box { minX = c.x - size.x / 2, maxX = c.x + size.x / 2, minY = c.y - size.y / 2, maxY = c.y + size.y / 2 };
        public static Box Bounds(IEnumerable<Vector2> points, float pad) => new Box
        {
            minX = points.Min(p => p.x) - pad, maxX = points.Max(p => p.x) + pad,
            minY = points.Min(p => p.y) - pad, maxY = points.Max(p => p.y) + pad
        };
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal abstract IEnumerable<Box> Boxes();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override IEnumerable<Box> Boxes() { yield return Box.Around((Vector2)transform.position + offset, size); }
    }

    public class EdgeCollider2D : Collider2D
    {
        const float Thickness = 0.01f;
        public Vector2[] points = new Vector2[0];
        public int pointCount => points.Length;
        internal override IEnumerable<Box> Boxes()
        {
            Vector2 origin = (Vector2)transform.position + offset;
            for (int i = 0; i + 1 < points.Length; i++)
                yield return Box.Bounds(new[] { origin + points[i], origin + points[i + 1] }, Thickness / 2);
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        internal override IEnumerable<Box> Boxes()
        {
            if (points.Length == 0) yield break;
            Vector2 origin = (Vector2)transform.position + offset;
            yield return Box.Bounds(points.Select(p => origin + p), 0f);
        }
    }

    public class Rigidbody2D : Component
    {
        internal Vector2? moveTarget;
        public Vector2 velocity;
        public float drag;
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
        public void MovePosition(Vector2 target) => moveTarget = target;
        /// <summary>
        /// No mass here. Force adds force times fixedDeltaTime to velocity and Impulse adds force
        /// as is, as if mass were 1, whereas Unity divides by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() => touching = new HashSet<(Collider2D, Collider2D)>();

        static bool Live(Collider2D c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        static bool Overlap(Collider2D a, Collider2D b, out Vector2 normalToA)
        {
            normalToA = Vector2.zero;
            foreach (Box x in a.Boxes())
                foreach (Box y in b.Boxes())
                {
                    if (!x.Overlaps(y)) continue;
                    float dx = Math.Min(x.maxX, y.maxX) - Math.Max(x.minX, y.minX);
                    float dy = Math.Min(x.maxY, y.maxY) - Math.Max(x.minY, y.minY);
                    Vector2 d = x.center - y.center;
                    normalToA = dx < dy ? new Vector2(d.x < 0 ? -1 : 1, 0) : new Vector2(0, d.y < 0 ? -1 : 1);
                    return true;
                }
            return false;
        }

        static bool Passes(Collider2D c, ContactFilter2D filter) =>
            (filter.useTriggers || !c.isTrigger) && (!filter.useLayerMask || (filter.layerMask.value & (1 << c.gameObject.layer)) != 0);

        static IEnumerable<Collider2D> AllColliders() =>
            Object.FindObjectsOfType<Collider2D>().Where(Live);

        public static int OverlapCollider(Collider2D collider, ContactFilter2D filter, Collider2D[] results)
        {
            int count = 0;
            foreach (Collider2D other in AllColliders())
            {
                if (count >= results.Length) break;
                if (other == collider || !Passes(other, filter) || !Overlap(collider, other, out _)) continue;
                results[count++] = other;
            }
            return count;
        }

        /// <summary>
        /// The default mask -1 includes every layer, Ignore Raycast too. Unity's default is
        /// DefaultRaycastLayers, which leaves Ignore Raycast out.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
        {
            foreach (Collider2D c in AllColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                foreach (Box b in c.Boxes())
                {
                    float nx = Mathf.Clamp(point.x, b.minX, b.maxX), ny = Mathf.Clamp(point.y, b.minY, b.maxY);
                    if ((nx - point.x) * (nx - point.x) + (ny - point.y) * (ny - point.y) <= radius * radius) return c;
                }
            }
            return null;
        }

        /// <summary>One physics step: moves the bodies, then sends enter, stay and exit messages for their overlaps.</summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                Vector2 pos = body.moveTarget ?? body.position;
                body.moveTarget = null;
                body.position = pos + body.velocity * Time.fixedDeltaTime;
                body.velocity *= 1f / (1f + body.drag * Time.fixedDeltaTime);
            }
            List<Collider2D> all = AllColliders().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var normals = new Dictionary<(Collider2D, Collider2D), Vector2>();
            foreach (Collider2D a in all.Where(c => c.GetComponent<Rigidbody2D>() != null))
                foreach (Collider2D b in all)
                {
                    if (b.gameObject == a.gameObject) continue;
                    var key = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
                    if (now.Contains(key) || !Overlap(key.Item1, key.Item2, out Vector2 n)) continue;
                    now.Add(key);
                    normals[key] = n;
                }
            // Solid pairs get only OnCollisionEnter2D, on first contact. Unlike Unity, no
            // OnCollisionStay2D or OnCollisionExit2D is ever sent.
            foreach (var key in now)
            {
                (Collider2D a, Collider2D b) = key;
                bool trigger = a.isTrigger || b.isTrigger;
                if (trigger)
                {
                    string message = touching.Contains(key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    Engine.SendToObject(a.gameObject, message, b);
                    if (Live(a) && Live(b)) Engine.SendToObject(b.gameObject, message, a);
                }
                else if (!touching.Contains(key))
                {
                    Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, contact = new ContactPoint2D { normal = normals[key] } });
                    if (Live(a) && Live(b))
                        Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, contact = new ContactPoint2D { normal = -normals[key] } });
                }
            }
            foreach (var key in touching.Where(k => !now.Contains(k)))
            {
                (Collider2D a, Collider2D b) = key;
                if (!(a.isTrigger || b.isTrigger) || a == null || b == null) continue;
                Engine.SendToObject(a.gameObject, "OnTriggerExit2D", b);
                Engine.SendToObject(b.gameObject, "OnTriggerExit2D", a);
            }
            touching = now;
        }
    }
}
