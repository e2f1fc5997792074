using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests share: the server stand-in (GAME_SERVER_URL, else one started in-process), a save
/// folder of their own, a clean engine with the game's scene names, the log-in as the host does it,
/// and objects built with their scene parts (the message and dialog box prefabs among them).
/// </summary>
public static class Game
{
    static Game()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
        if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null)
        {
            string url = FreeUrl();
            GameServer.ServerHost.Start(url);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", url + "/");
        }
        Resources.Register("Prefabs/MessageBox", EngineHost.Prefab("MessageBox", g => Fill(g.AddComponent<MessageBox>())));
        Resources.Register("Prefabs/DialogBox", EngineHost.Prefab("DialogBox", g => Fill(g.AddComponent<DialogBox>())));
    }

    // An address on this machine with a port nothing listens on.
    public static string FreeUrl()
    {
        var port = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        port.Start();
        string url = "http://127.0.0.1:" + ((System.Net.IPEndPoint)port.LocalEndpoint).Port;
        port.Stop();
        return url;
    }

    /// <summary>A clean engine whose scene names lead to the login scene and two empty scenes.</summary>
    public static void Reset()
    {
        EngineHost.Reset();
        Input.EndFrame();
        EngineHost.RegisterScene("LoginScene", () =>
        {
            var root = new GameObject("InitGame");
            root.AddComponent<TranslationManager>().XmlFile = Resources.Load<TextAsset>("Translation");
            root.AddComponent<InitGame>();
        });
        EngineHost.RegisterScene("MainMenu", () => { });
        EngineHost.RegisterScene("Gameplay", () => { });
    }

    /// <summary>
    /// Logs in as InitGame does, on a new account unless asked for the saved one (its local model read
    /// again from the file, as a new start does), and returns the root model once a scene after the
    /// login scene is loaded. A new account has done the gameplay tutorial unless asked otherwise, so
    /// the log-in leads to MainMenu.
    /// </summary>
    public static ScrollerViewModel LogIn(bool newAccount = true, bool tutorialDone = true)
    {
        Reset();
        if (newAccount)
        {
            UserController.LocalModel.SocialId = null;
            if (tutorialDone)
            {
                bool done = false;
                UserController.InitUser(null, "0", ok => Assets.Scripts.Base.Network.GameNetworkController.SetTutorialState(1, () => done = true));
                Assert.True(RunUntil(() => done));
            }
        }
        else
            typeof(UserController).GetMethod("LoadLocalModel", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        Application.LoadLevel("LoginScene");
        Assert.True(RunUntil(() => Application.loadedLevelName == "MainMenu" || Application.loadedLevelName == "Gameplay"));
        return InitGame.Instance.Scroller;
    }

    /// <summary>Runs frames (the server answers in real time) until done, or false after that many seconds.</summary>
    public static bool RunUntil(Func<bool> done, float seconds = 10f)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        while (!done())
        {
            if (DateTime.UtcNow > end)
                return false;
            EngineHost.Frame();
            Thread.Sleep(1);
        }
        return true;
    }

    /// <summary>A key that goes down in the next frame, which then runs.</summary>
    public static void Press(KeyCode key)
    {
        Input.PressKey(key);
        EngineHost.Frame();
    }

    /// <summary>An active object with the component, its empty scene parts filled (see Fill).</summary>
    public static T Make<T>(Action<T> set = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        var c = go.AddComponent<T>();
        Fill(c);
        if (set != null)
            set(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// Gives every empty serialized GameObject or component field (views excepted) a child object named
    /// after it; a field of the game's own scripts takes the one in scene, else a part filled in turn.
    /// In a scene the parts start as its effects do: inactive but for a button, with a renderer, a
    /// GameObject with a sprite and a Transform with an Animator.
    /// </summary>
    public static Component Fill(Component c, Component[] scene = null)
    {
        for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var type = f.FieldType;
                bool own = type.Assembly == typeof(ViewBase).Assembly;
                if (f.GetValue(c) as UnityEngine.Object != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || typeof(ViewBase).IsAssignableFrom(type)
                    || type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
                    continue;
                if (own && scene != null)
                {
                    f.SetValue(c, Array.Find(scene, type.IsInstanceOfType));
                    continue;
                }
                var go = new GameObject(f.Name);
                go.transform.SetParent(c.transform, false);
                if (scene != null)
                {
                    go.AddComponent<MeshRenderer>();
                    go.SetActive(type == typeof(tk2dUIItem));
                    if (type == typeof(GameObject))
                        go.AddComponent<tk2dSprite>();
                    else if (type == typeof(Transform))
                        go.AddComponent<Animator>();
                }
                if (type == typeof(GameObject))
                    f.SetValue(c, go);
                else if (type == typeof(Transform))
                    f.SetValue(c, go.transform);
                else
                    f.SetValue(c, own ? Fill(go.AddComponent(type)) : go.GetComponent(type) ?? go.AddComponent(type));
            }
        return c;
    }

    /// <summary>The text of a filled view's part.</summary>
    public static string Text(GameObject view, string field)
    {
        return view.transform.Find(field).GetComponent<tk2dTextMesh>().text;
    }

    /// <summary>A click on a filled view's button part.</summary>
    public static void Click(GameObject view, string field)
    {
        view.transform.Find(field).GetComponent<tk2dUIItem>().SimulateClick();
    }
}
