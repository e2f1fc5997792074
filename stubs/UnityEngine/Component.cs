// Stand-in for the Unity engine: UnityEngine.Component (a part of a GameObject; Unity messages are sent from here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, onEnabled, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

        internal virtual bool IsEnabled { get { return true; } }

        // Awake once, then OnEnable, when the component is (or becomes) active and enabled.
        internal void Wake()
        {
            if (destroyed) return;
            if (!awoken) { awoken = true; Send("Awake"); }
            if (!destroyed && IsEnabled && !onEnabled && go.activeInHierarchy) { onEnabled = true; Send("OnEnable"); }
        }

        internal void Sleep()
        {
            if (onEnabled) { onEnabled = false; Send("OnDisable"); }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMessage(Type type, string message)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, message), out m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (x.Name == message && x.GetParameters().Length <= 1) { m = x; break; }
            methods[(type, message)] = m;
            return m;
        }

        /// <summary>Calls the Unity message by reflection (any access level) on a MonoBehaviour; returns false if it has none.
        /// An exception is logged and the frame goes on, as in Unity.</summary>
        internal bool Send(string message, object arg = null)
        {
            var mb = this as MonoBehaviour;
            if (mb == null) return false;
            var m = FindMessage(GetType(), message);
            if (m == null) return false;
            try
            {
                var r = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { EngineHost.Log(ex.InnerException); }
            catch (Exception ex) { EngineHost.Log(ex); }
            return true;
        }
    }
}
