// Stand-in for the Unity engine: Instantiate's copy of an object tree with its components' serialized fields.
// The game's scripts (Assembly-CSharp) follow Unity's rules (public or [SerializeField], not [NonSerialized],
// [Serializable] classes deep, arrays and List<T> as new collections); engine and plug-in components copy all
// their fields. References into the source tree are re-pointed to the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Clone(Object original, Action<Transform> place)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var o = original.CloneShallow();
                o.destroyed = false;
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = Build(src, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, map, 0);
                    if (c is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled;
                }
            root.name = src.name + "(Clone)";
            var t = root.transform;
            t.localPosition = src.transform.position;
            t.localRotation = src.transform.rotation;
            if (place != null) place(t);
            Enter(root);
            if (root.activeInHierarchy) root.Activated(true);
            return (Object)map[original];
        }

        // The copy is built as an asset (no messages), then enters the scene.
        static GameObject Build(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
            g.self = src.self;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    g.Attach(n);
                    map[c] = n;
                }
            foreach (var ch in src.transform.children)
                Build(ch.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static void Enter(GameObject g)
        {
            g.asset = false;
            EngineHost.Objects.Add(g);
            foreach (var t in g.transform.children) Enter(t.gameObject);
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (var t = from.GetType(); t != null && t != typeof(object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool game = t.Assembly.GetName().Name == "Assembly-CSharp";
                foreach (var f in t.GetFields(Fields))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (game && (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || !Serializable(f.FieldType))) continue;
                    f.SetValue(to, Copy(f.GetValue(from), game, map, depth));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Copy(object v, bool game, Dictionary<object, object> map, int depth)
        {
            // A null field of a [Serializable] class stays null in the copy, whereas Unity's
            // serializer gives the clone a new instance there.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            object m;
            if (v is Object) return map.TryGetValue(v, out m) ? m : v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), game, map, depth), i);
                return n;
            }
            var type = v.GetType();
            if (v is IList list && type.IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(type);
                foreach (var x in list) n.Add(Copy(x, game, map, depth));
                return n;
            }
            if (v is IDictionary dict && type.IsGenericType)
            {
                var n = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict) n[e.Key] = Copy(e.Value, game, map, depth);
                return n;
            }
            if (!game || depth > 7 || !Serializable(type)) return v;
            var o = Activator.CreateInstance(type, true);
            CopyFields(v, o, map, depth + 1);
            return o;
        }
    }
}
