// Stand-in for the Unity engine: UnityEngine.Collider2D and its shapes (axis-aligned bounds from size/offset/radius x scale).
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        static int count;
        internal readonly int id = ++count;

        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal abstract Vector2 HalfSize(Vector3 scale);

        /// <summary>
        /// The bounds stay axis-aligned and ignore the transform's rotation, whereas Unity turns a
        /// box collider with its transform.
        /// </summary>
        internal void Box(out Vector2 min, out Vector2 max)
        {
            Vector2 c = transform.TransformPoint(offset);
            var s = transform.lossyScale;
            var h = HalfSize(new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
            min = c - h;
            max = c + h;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        internal override Vector2 HalfSize(Vector3 s) { return new Vector2(size.x * s.x / 2, size.y * s.y / 2); }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector2 HalfSize(Vector3 s) { var r = radius * System.Math.Max(s.x, s.y); return new Vector2(r, r); }
    }

    /// <summary>What OnCollisionEnter2D/Stay2D/Exit2D receive: the other side.</summary>
    public class Collision2D
    {
        /// <summary>
        /// Only the other collider and body are given here; Unity's Collision2D also has contacts,
        /// relativeVelocity and otherCollider.
        /// </summary>
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }
}
