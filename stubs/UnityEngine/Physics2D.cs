// Stand-in for the Unity engine: UnityEngine.Physics2D (bodies move by velocity; trigger/collision messages when two
// active colliders' bounds overlap, one has a Rigidbody2D and the layer collision matrix lets their layers meet;
// Raycast against the bounds).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        // The layer collision matrix: true where two layers do not meet (every layer meets every layer at first).
        internal static readonly bool[,] ignored = new bool[32, 32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
        }

        static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (var go in EngineHost.Objects)
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is Collider2D col && col.enabled && !col.destroyed) list.Add(col);
            return list;
        }

        internal static void Step(float dt)
        {
            foreach (var go in EngineHost.Objects.ToArray())
                if (go.activeInHierarchy)
                {
                    var rb = go.GetComponent<Rigidbody2D>();
                    if (rb != null) rb.Step(dt);
                }
            var cols = Colliders();
            var min = new Vector2[cols.Count];
            var max = new Vector2[cols.Count];
            var rbs = new Rigidbody2D[cols.Count];
            for (int i = 0; i < cols.Count; i++) { cols[i].Box(out min[i], out max[i]); rbs[i] = cols[i].attachedRigidbody; }
            var now = new List<(Collider2D, Collider2D)>();
            // Overlapping solid colliders are only reported here, never pushed apart as Unity's
            // solver would.
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if ((rbs[i] != null || rbs[j] != null) && rbs[i] != rbs[j] && !ignored[cols[i].gameObject.layer, cols[j].gameObject.layer]
                        && min[i].x <= max[j].x && min[j].x <= max[i].x && min[i].y <= max[j].y && min[j].y <= max[i].y)
                        now.Add(cols[i].id < cols[j].id ? (cols[i], cols[j]) : (cols[j], cols[i]));
            var old = new HashSet<(Collider2D, Collider2D)>(contacts);
            contacts.Clear();
            foreach (var p in now)
            {
                contacts.Add(p);
                Send(p, old.Remove(p) ? "Stay2D" : "Enter2D");
            }
            foreach (var p in old) Send(p, "Exit2D");
        }

        static void Send((Collider2D a, Collider2D b) p, string phase)
        {
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            Send(p.a, p.b, trigger, phase);
            Send(p.b, p.a, trigger, phase);
        }

        static void Send(Collider2D to, Collider2D other, bool trigger, string phase)
        {
            if (to.destroyed || !to.gameObject.activeInHierarchy) return;
            if (trigger) to.gameObject.SendMessage("OnTrigger" + phase, other);
            else to.gameObject.SendMessage("OnCollision" + phase, new Collision2D { collider = other, rigidbody = other.attachedRigidbody });
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var best = new RaycastHit2D();
            var d = direction.normalized;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector2 min, max;
                c.Box(out min, out max);
                float t0 = 0, t1 = distance;
                if (!Slab(origin.x, d.x, min.x, max.x, ref t0, ref t1) || !Slab(origin.y, d.y, min.y, max.y, ref t0, ref t1)) continue;
                if (best.collider == null || t0 < best.distance)
                    best = new RaycastHit2D { collider = c, distance = t0, point = origin + d * t0 };
            }
            return best;
        }

        // Clips the ray's [t0, t1] to one axis of a box; false when nothing is left.
        internal static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (d == 0) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            if (a > b) { var x = a; a = b; b = x; }
            if (a > t0) t0 = a;
            if (b < t1) t1 = b;
            return t0 <= t1;
        }
    }
}
