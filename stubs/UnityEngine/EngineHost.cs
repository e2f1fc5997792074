// Stand-in for the Unity engine: EngineHost is the stand-in's own hook, NOT a Unity API. The host and the tests
// register scene builders, build prefab assets, run frames (Unity's player loop) and reset the engine through it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static bool AssetMode;
        internal static string PendingScene;

        /// <summary>Set by Application.Quit; the host's loop ends on it.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Exceptions thrown by scripts' messages and coroutines (logged and skipped, as in Unity).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>What Application.isEditor, platform and systemLanguage report.</summary>
        public static bool IsEditor;
        public static RuntimePlatform Platform = RuntimePlatform.Android;
        public static SystemLanguage Language = SystemLanguage.English;

        /// <summary>The builder that creates the root objects of a scene, run by Application.LoadLevel(name).</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Loads a scene at once (Application.LoadLevel waits for the end of the frame).</summary>
        public static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build)) { Log(new ArgumentException("Level '" + name + "' is not registered")); return; }
            foreach (var g in Objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.keep) Kill(g);
            Application.loadedLevelName = name;
            build();
        }

        /// <summary>A prefab asset: not in the scene, no messages; Instantiate clones it into the scene.
        /// Objects created inside build (and their components) belong to the asset too.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build = null)
        {
            bool was = AssetMode;
            AssetMode = true;
            try
            {
                var g = new GameObject(name);
                if (build != null) build(g);
                return g;
            }
            finally { AssetMode = was; }
        }

        /// <summary>One frame of Unity's loop: time, Start, FixedUpdate + 2D physics per fixed step, Update,
        /// coroutines, LateUpdate, destroys, end-of-frame coroutines, a pending LoadLevel, Input.EndFrame().</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            float dt = deltaTime * Time.timeScale;
            Time.time += dt;
            RunStarts();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt;
            RunStarts();
            Broadcast("Update");
            Resume(false);
            Broadcast("LateUpdate");
            DoDestroys();
            Resume(true);
            DoDestroys();
            if (PendingScene != null)
            {
                var s = PendingScene;
                PendingScene = null;
                LoadScene(s);
            }
            Input.EndFrame();
            Behaviours.RemoveAll(b => b.destroyed);
            Coroutines.RemoveAll(c => c.done);
        }

        public static void RunFrames(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count && !QuitRequested; i++) Frame(deltaTime);
        }

        /// <summary>Frames until that much unscaled time has passed.</summary>
        public static void RunFor(float seconds, float deltaTime = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-5f && !QuitRequested; t += deltaTime) Frame(deltaTime);
        }

        /// <summary>Destroys every object (OnDisable/OnDestroy run), forgets scenes, pending work and ignored layer pairs, resets Time.</summary>
        public static void Reset()
        {
            foreach (var g in Objects.ToArray())
                if (!g.destroyed && g.transform.parent == null) Kill(g);
            Objects.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            destroys.Clear();
            scenes.Clear();
            Physics2D.contacts.Clear();
            Array.Clear(Physics2D.ignored);
            Errors.Clear();
            PendingScene = null;
            QuitRequested = false;
            Application.loadedLevelName = null;
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = Time.fixedTime = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Time.frameCount = 0;
        }

        internal static void Log(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e);
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.onEnabled; }

        static void RunStarts()
        {
            foreach (var b in Behaviours.ToArray())
                if (Live(b) && !b.started) { b.started = true; b.Send("Start"); }
        }

        static void Broadcast(string message)
        {
            foreach (var b in Behaviours.ToArray())
                if (Live(b) && b.started) b.Send(message);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, method = method };
            c.stack.Push(routine);
            Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (var c in Coroutines)
                if (c.owner == owner) c.done = true;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var c in Coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                var w = c.wait;
                if (endOfFrame != w is WaitForEndOfFrame) continue;
                if (!endOfFrame && c.frame == Time.frameCount) continue;
                if (w is WaitForSeconds && Time.time < c.until) continue;
                if (w is Coroutine o && !o.done) continue;
                if (w is AsyncOperation a && !a.isDone) continue;
                Step(c);
            }
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested and the outer one resumes after it.
        static void Step(Coroutine c)
        {
            while (true)
            {
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Log(ex); c.done = true; return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                var y = e.Current;
                if (y is IEnumerator n) { c.stack.Push(n); continue; }
                c.wait = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds s) c.until = Time.time + s.seconds;
                return;
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null) destroys.Add(new KeyValuePair<Object, float>(obj, t > 0 ? Time.time + t : float.MinValue));
        }

        static void DoDestroys()
        {
            for (int i = 0; i < destroys.Count; i++)
            {
                var d = destroys[i];
                if (d.Value > Time.time) continue;
                destroys.RemoveAt(i--);
                DestroyNow(d.Key);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g) Kill(g);
            else if (o is Transform) Log(new InvalidOperationException("Destroying the transform component is not allowed."));
            else if (o is Component c)
            {
                c.Sleep();
                End(c);
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        // OnDisable over the tree, then OnDestroy, then the tree leaves the scene.
        static void Kill(GameObject g)
        {
            if (g.activeInHierarchy) g.Activated(false);
            Dispose(g);
            var p = g.transform.parent;
            if (p != null) p.children.Remove(g.transform);
        }

        // A component's end: its coroutines stop, OnDestroy if it ever woke, then Unity's null.
        static void End(Component c)
        {
            StopCoroutines(c);
            if (c.awoken) c.Send("OnDestroy");
            c.destroyed = true;
        }

        static void Dispose(GameObject g)
        {
            foreach (var c in g.components.ToArray()) End(c);
            g.destroyed = true;
            Objects.Remove(g);
            foreach (var t in g.transform.children.ToArray()) Dispose(t.gameObject);
        }
    }
}
