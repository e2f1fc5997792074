// Stand-in for the Unity engine: 3D Physics.Raycast against BoxColliders (the HUD buttons' raycast), Collider, RaycastHit.
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            var d = direction.normalized;
            foreach (var go in EngineHost.Objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var comp in go.components)
                {
                    var c = comp as BoxCollider;
                    if (c == null || !c.enabled || c.destroyed) continue;
                    var center = c.transform.TransformPoint(c.center);
                    var s = c.transform.lossyScale;
                    // The box is treated as axis-aligned around its world center, so a rotated
                    // collider is tested unrotated, unlike Unity, which turns the box with its
                    // transform.
                    var h = new Vector3(System.Math.Abs(c.size.x * s.x) / 2, System.Math.Abs(c.size.y * s.y) / 2, System.Math.Abs(c.size.z * s.z) / 2);
                    // Starting the clip at t0 = 0 means a ray that begins inside a box hits it at
                    // distance 0, whereas Unity's Raycast does not detect a collider that contains
                    // the origin.
                    float t0 = 0, t1 = maxDistance;
                    if (!Physics2D.Slab(origin.x, d.x, center.x - h.x, center.x + h.x, ref t0, ref t1)
                        || !Physics2D.Slab(origin.y, d.y, center.y - h.y, center.y + h.y, ref t0, ref t1)
                        || !Physics2D.Slab(origin.z, d.z, center.z - h.z, center.z + h.z, ref t0, ref t1)) continue;
                    if (hitInfo.collider == null || t0 < hitInfo.distance)
                        hitInfo = new RaycastHit { collider = c, distance = t0, point = origin + d * t0 };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }
}
