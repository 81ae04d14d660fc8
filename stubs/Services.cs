// Stand-in for Unity's services: PlayerPrefs (a plain key=value file), Resources (files under the
// game's Resources folder), Debug, Application, Input (set by the player program) and Time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>The file that keeps the settings and progress; PLAYERPREFS_PATH changes it.</summary>
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(path) ? File.ReadAllLines(path).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1)) : new Dictionary<string, string>();
                return values;
            }
        }

        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return int.TryParse(GetString(key, null), out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = "" + value; }
        /// <summary>
        /// Only this call writes the file; Unity also saves preferences when the application quits.
        /// </summary>
        public static void Save() { File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value)); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Sprite> loaded = new Dictionary<string, Sprite>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (loaded.TryGetValue(path, out Sprite sprite)) return sprite;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // A Sprite is returned whatever type was asked for, and Load<T> casts it, unlike
            // Unity, which loads an asset of the requested type or gives null.
            return file == null ? null : loaded[path] = new Sprite(Path.GetFileName(path));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static void OpenURL(string url) { Console.WriteLine("url: " + url); }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static Vector3 mousePosition { get; private set; }
        static bool held, down, up, back;

        /// <summary>
        /// The button number is ignored, so every button shares the one pointer state set by
        /// Pointer.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return down; }
        public static bool GetMouseButton(int button) { return held; }
        public static bool GetMouseButtonUp(int button) { return up; }
        public static bool GetKeyDown(KeyCode key) { return back; }

        /// <summary>For the player program: the pointer at x, y pixels, held or not, for the next frame.</summary>
        public static void Pointer(float x, float y, bool press)
        {
            mousePosition = new Vector3(x, y, 0);
            down = press && !held;
            up = !press && held;
            held = press;
        }

        /// <summary>For the player program: the device's back key, for the next frame.</summary>
        public static void Back() { back = true; }

        internal static void EndFrame() { down = up = back = false; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }
}
