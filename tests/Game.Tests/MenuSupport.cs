using System;
using System.Linq;
using Assets.Scripts.Base.Network;
using UnityEngine;
using Xunit;

/// <summary>
/// What the menu tests share: a log-in with the menu tutorial done, the menu's screens, server calls
/// run to their end, and the message boxes the code shows.
/// </summary>
public static class Menu
{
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

    /// <summary>The menu's screen switcher with its four screens (start, hull shop, weapon shop, map).</summary>
    public static ScreenController Screens()
    {
        return Game.Make<ScreenController>(s =>
        {
            for (int i = 0; i < 4; i++)
                s.AllScreens.Add(new MyGUIScreen("Screen" + i, new GameObject("Screen" + i)));
        });
    }

    /// <summary>A view that also changes to that screen of the ScreenController.</summary>
    public static T ScreenButton<T>(int screen) where T : Component
    {
        var button = Game.Make<T>();
        button.gameObject.AddComponent<ChangeScreenButton>().ScreenIndex = screen;
        return button;
    }

    /// <summary>The level map: its button prefab, play button and scroll area, as the scene has them.</summary>
    public static MapScreenView MapScreen()
    {
        var prefab = EngineHost.Prefab("LevelStartButton", g => Game.Fill(g.AddComponent<LevelStartButtonScript>()));
        return Game.Make<MapScreenView>(v =>
        {
            v.gameObject.AddComponent<Animator>();
            v.LevelStartButtonPrefab = prefab;
            v.PlayButton = Game.Make<PlayButtonView>();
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
        return UnityEngine.Object.FindObjectsOfType<MessageBox>().Select(b => Game.Text(b.gameObject, "_message")).ToArray();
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
