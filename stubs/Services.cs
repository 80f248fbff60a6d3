// Stand-in for the Unity engine (UnityEngine): the application, saved preferences, JSON and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, PlayerPrefs writes prefs.json under persistentDataPath on every SetString.
    /// JsonUtility uses System.Text.Json, which also serializes public properties.
    /// </summary>
    public static class Application
    {
        public static int targetFrameRate;
        public static string persistentDataPath = "save";

        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

        static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        static string LastPart(string path) => path.Substring(path.LastIndexOf('/') + 1);

        /// <summary>
        /// Unlike Unity, which returns null, a missing path gives a new blank GameObject that is
        /// registered as a prefab.
        /// </summary>
        public static Object Load(string path)
        {
            if (!prefabs.TryGetValue(path, out Object prefab))
            {
                GameObject blank = new GameObject(LastPart(path));
                Engine.Register(path, blank);
                prefab = blank;
            }
            return prefab;
        }

        public static T Load<T>(string path) where T : Object, new()
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                return new TextAsset { text = File.ReadAllText(file) } as T;
            }
            return prefabs.TryGetValue(path, out Object found) ? found as T : new T { name = LastPart(path) };
        }
    }
}
