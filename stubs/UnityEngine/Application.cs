// Stand-in for the Unity engine: UnityEngine.Application (scene loading through EngineHost, Quit, settings).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The scene's builder runs at the end of the frame, after every root object not kept by
        /// DontDestroyOnLoad is destroyed.</summary>
        public static void LoadLevel(string name) { EngineHost.PendingScene = name; }

        public static string loadedLevelName { get; internal set; }

        /// <summary>Ends the host's loop (EngineHost.QuitRequested).</summary>
        public static void Quit() { EngineHost.QuitRequested = true; }

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return EngineHost.IsEditor; } }
        public static RuntimePlatform platform { get { return EngineHost.Platform; } }
        public static SystemLanguage systemLanguage { get { return EngineHost.Language; } }

        /// <summary>UNITY_PERSISTENT_DATA_PATH, else a folder under the temp dir.</summary>
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "unity-persistent-data");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }
}
