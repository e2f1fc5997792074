using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests share: the server stand-in (GAME_SERVER_URL, else one started in-process), a save
/// folder of their own, a clean engine with the game's scene names, and the log-in as the host does it.
/// </summary>
public static class Game
{
    static Game()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
        if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null)
        {
            var port = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            port.Start();
            string url = "http://127.0.0.1:" + ((System.Net.IPEndPoint)port.LocalEndpoint).Port;
            port.Stop();
            GameServer.ServerHost.Start(url);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", url + "/");
        }
    }

    /// <summary>A clean engine whose scene names lead to the login scene and two empty scenes.</summary>
    public static void Reset()
    {
        EngineHost.Reset();
        Input.EndFrame();
        Time.timeScale = 1f;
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
    /// Logs in as InitGame does, on a new account unless asked for the saved one, and returns the
    /// root model once a scene after the login scene is loaded. A new account has done the gameplay
    /// tutorial unless asked otherwise, so the log-in leads to MainMenu.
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
}
