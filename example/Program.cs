// The host's part, standing in for the Unity player: points the engine stand-in at a save folder and the
// resources, registers one builder per scene that creates only the scene's root objects, loads the boot
// scene and runs the frame loop until Application.Quit or a frame limit. Debug.Log prints to the console; the
// messages the game's Logger keeps on screen and the text of each message box still open are printed at the end.
using System;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 1200;
        Console.WriteLine("Save folder: " + Application.persistentDataPath);

        Resources.Register("Prefabs/MessageBox", EngineHost.Prefab("MessageBox", g => Parts(g.AddComponent<MessageBox>(), typeof(MessageBox))));
        Resources.Register("Prefabs/DialogBox", EngineHost.Prefab("DialogBox", g => Parts(g.AddComponent<DialogBox>(), typeof(DialogBox))));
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
        var kept = typeof(Logger).GetField("_messages", BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (var message in (System.Collections.Generic.List<string>)kept.GetValue(Logger.Instance))
            Console.WriteLine("Logger: " + message);
        foreach (var box in UnityEngine.Object.FindObjectsOfType<MessageBox>())
            Console.WriteLine("Box: " + string.Join(" | ", Array.ConvertAll(box.GetComponentsInChildren<tk2dTextMesh>(), t => t.text)));
        Console.WriteLine((reached ? "Reached " : "Stopped in ") + scene);
        return EngineHost.Errors.Count == 0 && reached ? 0 : 1;
    }

    // A box prefab in its plainest form: a child text mesh or button for each serialized field of the type
    // and, first, of its base box.
    static void Parts(MessageBox box, Type type)
    {
        if (type != typeof(MessageBox))
            Parts(box, type.BaseType);
        foreach (var field in type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            if (field.IsDefined(typeof(SerializeField)))
            {
                var part = new GameObject(field.Name);
                part.transform.SetParent(box.transform, false);
                field.SetValue(box, part.AddComponent(field.FieldType));
            }
    }
}
