// The host's part, standing in for the Unity player: points the engine stand-in at a save folder and the
// resources, registers one builder per scene that creates only the scene's root objects, loads the boot
// scene and runs the frame loop until Application.Quit or a frame limit. Debug.Log prints to the console; the
// messages the game's Logger keeps on screen are printed at the end.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 1200;
        Console.WriteLine("Save folder: " + Application.persistentDataPath);

        EngineHost.RegisterScene("Boot", () => new GameObject("LoadLevel").AddComponent<LoadLevel>());
        EngineHost.RegisterScene("LoginScene", () =>
        {
            var root = new GameObject("InitGame");
            root.AddComponent<TranslationManager>().XmlFile = Resources.Load<TextAsset>("Translation");
            root.AddComponent<InitGame>();
        });
        EngineHost.RegisterScene("MainMenu", () => Console.WriteLine("Scene MainMenu loaded"));
        EngineHost.RegisterScene("Gameplay", () => Console.WriteLine("Scene Gameplay loaded, level " + PlayerInfoBuffer.Level));

        EngineHost.LoadScene("Boot");
        string scene = null;
        bool reached = false;
        for (int i = 0; i < frames && !reached && !EngineHost.QuitRequested; i++)
        {
            EngineHost.Frame();
            if (scene != Application.loadedLevelName)
                Console.WriteLine("Frame " + Time.frameCount + ": scene " + (scene = Application.loadedLevelName));
            reached = scene == "MainMenu" || scene == "Gameplay";
            System.Threading.Thread.Sleep(5);
        }
        var kept = typeof(Logger).GetField("_messages", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        foreach (var message in (System.Collections.Generic.List<string>)kept.GetValue(Logger.Instance))
            Console.WriteLine("Logger: " + message);
        Console.WriteLine((reached ? "Reached " : "Stopped in ") + scene);
        return EngineHost.Errors.Count == 0 && reached ? 0 : 1;
    }
}
