// Stand-in for the Unity engine: Resources, loading what the host registered, then text files from a
// folder; missing art and prefabs come back as blank placeholders (a prefab as an empty asset), missing
// text as null.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();
        static readonly string[] TextExtensions = { ".txt", ".json", ".xml", ".bytes" };

        // The folder that stands for the project's Resources folders.
        public static string Folder = Path.Combine(System.AppContext.BaseDirectory, "Resources");

        // Host hook: makes an asset loadable under its Resources path (no extension).
        public static void Register(string path, Object asset)
        {
            Registered[path] = asset;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest(Load<T>(path));
        }

        public static Object Load(string path, System.Type type)
        {
            Object asset;
            if (Registered.TryGetValue(path, out asset) && asset != null && type.IsInstanceOfType(asset))
            {
                return asset;
            }
            string name = Path.GetFileName(path);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string extension in TextExtensions)
                {
                    string file = Path.Combine(Folder, path + extension);
                    if (File.Exists(file))
                    {
                        return new TextAsset(File.ReadAllBytes(file)) { name = name };
                    }
                }
                if (type == typeof(TextAsset))
                {
                    return null;
                }
            }
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                return EngineHost.Prefab(name);
            }
            var placeholder = (Object)System.Activator.CreateInstance(type);
            placeholder.name = name;
            return placeholder;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public ResourceRequest(Object asset)
        {
            this.asset = asset;
        }

        public Object asset { get; private set; }
    }
}
