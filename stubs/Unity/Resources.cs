// Stand-in for the Unity engine: Resources (files under <app folder>/Resources) and the asset types TextAsset, Sprite, Font.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public sealed class Sprite : Object { }

    public sealed class Font : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void Clear() => cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            string name = Path.GetFileName(path);
            return Files(Path.GetDirectoryName(path)).Where(f => Path.GetFileNameWithoutExtension(f) == name)
                .Select(f => Asset(f, systemTypeInstance)).FirstOrDefault(a => a != null);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Files(path).OrderBy(f => f, StringComparer.Ordinal).Select(f => Asset(f, typeof(T)) as T).Where(a => a != null).ToArray();
        }

        /// <summary>The files directly in a folder under Resources.</summary>
        static IEnumerable<string> Files(string folder)
        {
            string dir = Path.Combine(Root, folder);
            return Directory.Exists(dir) ? Directory.GetFiles(dir) : Array.Empty<string>();
        }

        /// <summary>The asset a file gives for the type asked (null when it gives none of that type).</summary>
        static Object Asset(string file, Type type)
        {
            string ext = Path.GetExtension(file);
            Type kind = ext == ".prefab" ? typeof(GameObject) : ext == ".json" ? typeof(TextAsset) : type == typeof(Font) ? type : typeof(Sprite);
            if (!type.IsAssignableFrom(kind)) return null;
            string key = file + "|" + kind.Name;
            if (!cache.TryGetValue(key, out Object asset))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                asset = kind == typeof(GameObject) ? PrefabReader.Read(file)
                    : kind == typeof(TextAsset) ? new TextAsset { name = name, text = File.ReadAllText(file) }
                    : (Object)Activator.CreateInstance(kind);
                asset.name = name;
                cache[key] = asset;
            }
            return asset;
        }
    }
}
