// Stand-in for the Unity engine: PlayerPrefs, kept as JSON in <data folder>/PlayerPrefs.json (written on Save and on quit).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Path.Combine(EngineHost.DataFolder, "PlayerPrefs.json");

        internal static void Load()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            foreach (var p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
            {
                values[p.Name] = p.Value.Type == JTokenType.Integer ? p.Value.Value<int>() : p.Value.Value<string>();
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(EngineHost.DataFolder);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        public static bool HasKey(string key) => values.ContainsKey(key);

        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetString(string key, string value) => values[key] = value;
    }
}
