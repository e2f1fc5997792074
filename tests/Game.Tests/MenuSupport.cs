using System;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Base.Network;
using UnityEngine;
using Xunit;

/// <summary>
/// What the menu tests share: a log-in with the menu tutorial done, views built with their tk2d
/// parts, server calls run to their end, and the message boxes the code shows.
/// </summary>
public static class Menu
{
    static readonly FieldInfo MessageText = typeof(MessageBox).GetField("_message", BindingFlags.Instance | BindingFlags.NonPublic);

    static Menu()
    {
        Resources.Register("Prefabs/MessageBox", EngineHost.Prefab("MessageBox", g => Fill(g.AddComponent<MessageBox>())));
        Resources.Register("Prefabs/DialogBox", EngineHost.Prefab("DialogBox", g => Fill(g.AddComponent<DialogBox>())));
    }

    /// <summary>Logs in a new account; unless asked otherwise both menu tutorial parts are done.</summary>
    public static ScrollerViewModel LogIn(bool menuTutorialDone = true)
    {
        var scroller = Game.LogIn();
        if (menuTutorialDone)
        {
            Call((ok, error) => GameNetworkController.SetTutorialState(2, ok, error));
            Call((ok, error) => GameNetworkController.SetTutorialState(3, ok, error));
        }
        CloseBoxes();
        return scroller;
    }

    /// <summary>Runs a server call to its end and asserts it succeeded.</summary>
    public static void Call(Action<Action, Action<string>> request)
    {
        bool done = false;
        string error = null;
        request(() => done = true, e => { error = e; done = true; });
        Assert.True(Game.RunUntil(() => done));
        Assert.Null(error);
    }

    /// <summary>Plays and wins a level on the server, which opens the next one.</summary>
    public static void Win(int level)
    {
        Call((ok, error) => GameNetworkController.StartCheckpoint(level, false, ok, error));
        Call((ok, error) => GameNetworkController.CompleteGame(true, 0, 0, 0, "[]", ok, error));
    }

    /// <summary>Merges profile keys into the client's copy of the account, as a server reply does.</summary>
    public static void Local(string keys)
    {
        UserController.NetworkModel.Update("{\"Success\":true," + keys + "}");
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
    /// Gives every empty serialized GameObject or component field (views excepted) a child object
    /// of its own; the game's own components get their parts too.
    /// </summary>
    public static Component Fill(Component c)
    {
        for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var type = f.FieldType;
                if (f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || typeof(ViewBase).IsAssignableFrom(type)
                    || type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
                    continue;
                var go = new GameObject(f.Name);
                go.transform.SetParent(c.transform, false);
                if (type == typeof(GameObject))
                    f.SetValue(c, go);
                else if (type == typeof(Transform))
                    f.SetValue(c, go.transform);
                else
                    f.SetValue(c, type.Assembly == typeof(ViewBase).Assembly ? Fill(go.AddComponent(type)) : go.AddComponent(type));
            }
        return c;
    }

    /// <summary>The menu's screen switcher with its four screens (start, hull shop, weapon shop, map).</summary>
    public static ScreenController Screens()
    {
        return Make<ScreenController>(s =>
        {
            for (int i = 0; i < 4; i++)
                s.AllScreens.Add(new MyGUIScreen("Screen" + i, new GameObject("Screen" + i)));
        });
    }

    /// <summary>A view that also changes to that screen of the ScreenController.</summary>
    public static T ScreenButton<T>(int screen) where T : Component
    {
        var button = Make<T>();
        button.gameObject.AddComponent<ChangeScreenButton>().ScreenIndex = screen;
        return button;
    }

    /// <summary>The level map: its button prefab, play button and scroll area, as the scene has them.</summary>
    public static MapScreenView MapScreen()
    {
        var prefab = EngineHost.Prefab("LevelStartButton", g => Fill(g.AddComponent<LevelStartButtonScript>()));
        return Make<MapScreenView>(v =>
        {
            v.gameObject.AddComponent<Animator>();
            v.LevelStartButtonPrefab = prefab;
            v.PlayButton = Make<PlayButtonView>();
            v.Delta = -100;
            v.LevelScrollableArea.contentContainer = v.ParentObject.gameObject;
        });
    }

    /// <summary>A click as Unity sends it to a collider button.</summary>
    public static void Click(Component view)
    {
        view.gameObject.SendMessage("OnMouseUpAsButton");
    }

    public static string T(string key)
    {
        return TranslationManager.Instance.GetTranslation(key);
    }

    /// <summary>The texts of the open message and dialog boxes.</summary>
    public static string[] Boxes()
    {
        return UnityEngine.Object.FindObjectsOfType<MessageBox>().Select(b => ((tk2dTextMesh)MessageText.GetValue(b)).text).ToArray();
    }

    /// <summary>Asserts that exactly the translated message is shown, then closes it.</summary>
    public static void AssertBox(string key)
    {
        Assert.Equal(new[] { T(key) }, Boxes());
        CloseBoxes();
    }

    /// <summary>Takes every box away unanswered, with the shared count and time scale they changed.</summary>
    public static void CloseBoxes()
    {
        foreach (var box in UnityEngine.Object.FindObjectsOfType<MessageBox>())
            UnityEngine.Object.Destroy(box.gameObject);
        EngineHost.Frame();
        typeof(MessageBox).GetProperty("Count").SetValue(null, 0);
        Time.timeScale = 1f;
    }
}
