// Stand-in for the Unity engine: UnityEngine.Transform (hierarchy, local and world position, rotation, scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        Quaternion _localRotation = new Quaternion(0, 0, 0, 1);

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = Norm(value); } }

        public Transform parent { get { return _parent; } set { SetParent(value); } }

        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { localRotation = _parent == null ? value : Inv(_parent.rotation) * Norm(value); }
        }

        public Vector3 lossyScale
        {
            // Scales are multiplied axis by axis and any rotation between parent and child is
            // ignored, unlike Unity, whose lossyScale comes from the rotated world matrix.
            get { return _parent == null ? localScale : Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localPosition + _localRotation * Scale(localScale, p);
            return _parent == null ? v : _parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null) p = _parent.InverseTransformPoint(p);
            var v = Inv(_localRotation) * (p - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }

        /// <summary>Keeps the world position, rotation and scale (Unity's parent setter).</summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (p == _parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this);
            _parent = p;
            if (p != null)
            {
                p.children.Add(this);
                if (p.gameObject.asset && !gameObject.asset) MakeAsset(gameObject);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p == null ? new Vector3(1, 1, 1) : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (was != gameObject.activeInHierarchy) gameObject.Activated(!was);
        }

        static void MakeAsset(GameObject g)
        {
            g.asset = true;
            EngineHost.Objects.Remove(g);
            foreach (var t in g.transform.children) MakeAsset(t.gameObject);
        }

        /// <summary>A child by name, or by path "a/b".</summary>
        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children)
                    if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        static Quaternion Inv(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        // A zero quaternion (new Quaternion(0,0,0,0)) counts as no rotation.
        static Quaternion Norm(Quaternion q)
        {
            float n = (float)System.Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return n < 1e-6f ? new Quaternion(0, 0, 0, 1) : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }
    }
}
