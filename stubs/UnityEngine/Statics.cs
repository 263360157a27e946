// Stand-in for the Unity engine (UnityEngine): static services — Debug, Application, Screen, Input (mouse button 0),
// Time, SystemLanguage, RuntimePlatform, the inspector attributes, and PlayerPrefs (kept in
// Host.DataPath/PlayerPrefs.json, read at Boot, written on Save and on Quit).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class Debug
    {
        static string Text(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Host.Out.WriteLine(Text(message));
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        /// <summary>
        /// In this stub errors go to the same output as Log with no error marking, unlike Unity,
        /// which records them as errors.
        /// </summary>
        public static void LogError(object message) => Log(message);
    }

    public static partial class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage => Host.Language;
        public static RuntimePlatform platform => Host.Platform;
        public static string version => Host.Version;
        /// <summary>
        /// In this stub the URL is only printed, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => Host.Out.WriteLine("OpenURL: " + url);
    }

    public static partial class Screen
    {
        public static int width => Host.ScreenWidth;
        public static int height => Host.ScreenHeight;
    }

    public static partial class Time
    {
        public static float deltaTime => Engine.Step;
    }

    /// <summary>Mouse button 0 only, fed by Host.MouseDown/MouseMove/MouseUp; a press or release shows at the next frame.</summary>
    public static partial class Input
    {
        internal static Queue<(int kind, Vector2 pos)> queue = new Queue<(int, Vector2)>();
        static bool held, down, up;
        static Vector3 mouse;
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// In this stub any button but 0 always reads false, unlike Unity, which also reports
        /// buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        internal static void Reset() { queue.Clear(); held = down = up = false; mouse = Vector3.zero; multiTouchEnabled = true; }

        /// <summary>Moves, and at most one press or release, per frame.</summary>
        internal static void NextFrame()
        {
            down = up = false;
            bool changed = false;
            while (queue.Count > 0)
            {
                var (kind, pos) = queue.Peek();
                if (kind != 0 && changed) break;
                queue.Dequeue();
                if (kind == 2) { held = false; up = changed = true; continue; }
                mouse = new Vector3(pos.x, pos.y, 0);
                if (kind == 1) { held = down = changed = true; }
            }
        }
    }

    public enum SystemLanguage { English, Japanese }

    public enum RuntimePlatform { IPhonePlayer, Android }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public static partial class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value ?? "";
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) => prefs.Remove(key);
        public static void DeleteAll() => prefs.Clear();

        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static string FilePath => Host.DataPath == null ? null : Path.Combine(Host.DataPath, "PlayerPrefs.json");

        public static void Save()
        {
            // When Host.DataPath is null, nothing is written, so the prefs last only for the run;
            // Unity keeps them in the platform's own storage.
            if (FilePath == null) return;
            var s = new Store();
            foreach (var kv in prefs)
            {
                if (kv.Value is int i) s.ints[kv.Key] = i;
                else s.strings[kv.Key] = (string)kv.Value;
            }
            Directory.CreateDirectory(Host.DataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(s, new JsonSerializerOptions
            {
                WriteIndented = true,
                Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            }));
        }

        internal static void Load()
        {
            prefs = new Dictionary<string, object>();
            if (FilePath == null || !File.Exists(FilePath)) return;
            var s = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath));
            foreach (var kv in s.ints) prefs[kv.Key] = kv.Value;
            foreach (var kv in s.strings) prefs[kv.Key] = kv.Value;
        }
    }
}
