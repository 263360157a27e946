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
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) => Log(message);
        public static void LogException(Exception e) => Log(e);
    }

    public static partial class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage => Host.Language;
        public static RuntimePlatform platform => Host.Platform;
        public static string version => Host.Version;
        public static string persistentDataPath => Host.DataPath ?? "";
        public static bool isPlaying => true;
        public static void OpenURL(string url) => Host.Out.WriteLine("OpenURL: " + url);
    }

    public static partial class Screen
    {
        public static int width => Host.ScreenWidth;
        public static int height => Host.ScreenHeight;
    }

    public static partial class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime => Engine.Step * Engine.timeScale;
        public static float unscaledTime => (float)Engine.unscaledTime;
        public static float unscaledDeltaTime => Engine.Step;
        public static float realtimeSinceStartup => (float)Engine.unscaledTime;
        public static int frameCount => Engine.frameCount;
        public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = value; }
    }

    /// <summary>Mouse button 0 only, fed by Host.MouseDown/MouseMove/MouseUp; a press or release shows at the next frame.</summary>
    public static partial class Input
    {
        internal static Queue<(int kind, Vector2 pos)> queue = new Queue<(int, Vector2)>();
        static bool held, down, up;
        static Vector3 mouse;
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => mouse;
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

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor
    }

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
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value ?? "";
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) => prefs.Remove(key);
        public static void DeleteAll() => prefs.Clear();

        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static string FilePath => Host.DataPath == null ? null : Path.Combine(Host.DataPath, "PlayerPrefs.json");

        public static void Save()
        {
            if (FilePath == null) return;
            var s = new Store();
            foreach (var kv in prefs)
            {
                if (kv.Value is int i) s.ints[kv.Key] = i;
                else if (kv.Value is float f) s.floats[kv.Key] = f;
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
            foreach (var kv in s.floats) prefs[kv.Key] = kv.Value;
            foreach (var kv in s.strings) prefs[kv.Key] = kv.Value;
        }
    }
}
