// Stand-in for the Unity engine: UnityEngine.GameObject (components, activity, tag, layer, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true, keep, asset;
        Transform _transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, EngineHost.AssetMode) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            _transform = new Transform();
            Attach(_transform);
            if (!asset) EngineHost.Objects.Add(this);
        }

        public Transform transform { get { return _transform; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return self; } }

        /// <summary>False for prefab assets (not in the scene), as in Unity.</summary>
        public bool activeInHierarchy
        {
            get { return self && !destroyed && !asset && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            if (was != activeInHierarchy) Activated(!was);
        }

        internal void Activated(bool on)
        {
            if (on) foreach (var c in components.ToArray()) c.Wake();
            else foreach (var c in components.ToArray()) { c.Sleep(); EngineHost.StopCoroutines(c); }
            foreach (var t in _transform.children.ToArray())
                if (t.gameObject.self) t.gameObject.Activated(on);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineHost.Behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent a in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(a.m_Type0) == null) AddComponent(a.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) c.Wake();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !(asset ? self : activeInHierarchy)) return;
            list.AddRange(GetComponents<T>());
            foreach (var t in _transform.children) t.gameObject.Collect(list, includeInactive);
        }

        /// <summary>Calls the method on every MonoBehaviour of this object (how a click or a test sends
        /// OnMouseUpAsButton, OnMouseDown…). Not sent to an inactive object, as in Unity.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            // A method that no component has is skipped silently here, whereas Unity's default
            // SendMessage logs an error that it has no receiver.
            foreach (var c in components.ToArray()) c.Send(methodName, value);
        }

        /// <summary>The first active object with that name (or path "root/child").</summary>
        public static GameObject Find(string name)
        {
            int i = name.IndexOf('/');
            foreach (var go in EngineHost.Objects)
            {
                if (!go.activeInHierarchy) continue;
                if (go.name == name) return go;
                // A path must start at a root object here, and a leading slash matches nothing; in
                // Unity "a/b" may start below the root, and "/a/b" is what forces a root start.
                var t = i > 0 && go._transform.parent == null && go.name == name.Substring(0, i) ? go._transform.Find(name.Substring(i + 1)) : null;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
