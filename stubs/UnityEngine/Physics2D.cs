// Stand-in for Unity's 2D physics: bodies move by their velocity, colliders are axis-aligned boxes,
// triggers, raycasts and overlaps. Gravity pulls only bodies given a gravityScale (0 by default here),
// and the only collision response is such a body landing on a solid Ground-layer box. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezePosition = 3,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        Vector2 _velocity;
        public RigidbodyConstraints2D constraints;
        public float gravityScale;

        public Vector2 velocity
        {
            get
            {
                return new Vector2((constraints & RigidbodyConstraints2D.FreezePositionX) != 0 ? 0 : _velocity.x,
                    (constraints & RigidbodyConstraints2D.FreezePositionY) != 0 ? 0 : _velocity.y);
            }
            set { _velocity = value; }
        }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set
            {
                if (value) constraints |= RigidbodyConstraints2D.FreezeRotation;
                else constraints &= ~RigidbodyConstraints2D.FreezeRotation;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 Size { get { return Vector2.zero; } }

        /// <summary>
        /// Rotation is ignored here: the box takes only position and scale, while Unity's bounds
        /// enclose the collider as rotated.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 scale = new Vector2(Math.Abs(s.x), Math.Abs(s.y));
                Vector2 size = new Vector2(Size.x * scale.x, Size.y * scale.y);
                Vector2 center = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
                return new Bounds(center, size);
            }
        }

        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D r = t.gameObject.GetComponent<Rigidbody2D>();
                    if (r != null) return r;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size { get { return size; } }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size { get { return size; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };
        public int value;

        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

        /// <summary>Each new layer name takes the next free index.</summary>
        public static int NameToLayer(string name)
        {
            // Unknown names get an index here, starting at 8 (Count 1 plus 7) and rising by one
            // per new name, where Unity returns -1; built-in names other than Default, such as UI,
            // also land at 8 or above rather than at Unity's fixed indices.
            if (!layers.TryGetValue(name, out int i)) layers[name] = i = layers.Count + 7;
            return i;
        }

        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (string n in names) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~0;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Clear() { touching.Clear(); }

        static Collider2D[] known;
        static long knownAt = -1;

        static Collider2D[] Colliders(int layerMask = DefaultRaycastLayers)
        {
            if (knownAt != Engine.version)
            {
                known = Engine.Objects().SelectMany(g => g.GetComponents<Collider2D>()).ToArray();
                knownAt = Engine.version;
            }
            return known.Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && !c.destroyed && c.enabled && c.gameObject.activeInHierarchy).ToArray();
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
        }

        internal static void Step(float dt)
        {
            foreach (GameObject g in Engine.Objects())
            {
                Rigidbody2D r = g.GetComponent<Rigidbody2D>();
                if (r == null || !g.activeInHierarchy) continue;
                // A frozen axis loses its velocity, and gravity (9.81 down) acts only on a free y.
                Vector2 v = r.velocity;
                if (r.gravityScale != 0 && (r.constraints & RigidbodyConstraints2D.FreezePositionY) == 0) v.y -= 9.81f * r.gravityScale * dt;
                r.velocity = v;
                Vector2 move = v * dt;
                if (r.gravityScale != 0 && v.y < 0) move.y = Land(r, move.y);
                g.transform.position += (Vector3)move;
            }
            Collider2D[] all = Colliders();
            Bounds[] box = all.Select(c => c.bounds).ToArray();
            Rigidbody2D[] body = all.Select(c => c.Body).ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Any trigger overlapping any other collider counts here, even with no
                    // Rigidbody2D on either, whereas Unity raises trigger messages only when at
                    // least one of the pair has a Rigidbody2D.
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (body[i] != null && body[i] == body[j]) continue;
                    if (Overlap(box[i], box[j])) now.Add((a, b));
                }
            foreach (var pair in now)
                if (!touching.Contains(pair)) Send(pair, "OnTriggerEnter2D");
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1 && pair.Item2 && pair.Item1.enabled && pair.Item2.enabled
                    && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
                    Send(pair, "OnTriggerExit2D");
            touching = now;
        }

        /// <summary>The fall dy of a body, cut short where its solid box meets the top of a solid Ground box,
        /// where it rests with no vertical velocity.</summary>
        static float Land(Rigidbody2D r, float dy)
        {
            foreach (Collider2D c in Colliders())
                if (!c.isTrigger && c.Body == r)
                    foreach (Collider2D ground in Colliders(LayerMask.GetMask("Ground")))
                    {
                        Bounds a = c.bounds, b = ground.bounds;
                        if (ground.isTrigger || a.min.x >= b.max.x || b.min.x >= a.max.x || a.min.y < b.max.y - 1e-4f || a.min.y + dy >= b.max.y) continue;
                        dy = b.max.y - a.min.y;
                        r.velocity = new Vector2(r.velocity.x, 0);
                    }
            return dy;
        }

        static void Send((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (MonoBehaviour mb in pair.a.gameObject.GetComponents<MonoBehaviour>())
                if (pair.a.gameObject.activeInHierarchy) Engine.Call(mb, message, new object[] { pair.b });
            foreach (MonoBehaviour mb in pair.b.gameObject.GetComponents<MonoBehaviour>())
                if (pair.b.gameObject.activeInHierarchy) Engine.Call(mb, message, new object[] { pair.a });
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        /// <summary>Every box the ray crosses within distance, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                float near = 0, far = distance;
                if (Slab(origin.x, d.x, b.min.x, b.max.x, ref near, ref far) && Slab(origin.y, d.y, b.min.y, b.max.y, ref near, ref far))
                    hits.Add(new RaycastHit2D { collider = c, distance = near, point = origin + d * near });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            near = Math.Max(near, t1);
            far = Math.Min(far, t2);
            return near <= far;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            foreach (Collider2D c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                Vector2 nearest = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
                if ((nearest - point).magnitude <= radius) return c;
            }
            return null;
        }
    }
}
