// Stand-in for the Unity engine (UnityEngine): Input, KeyCode, PlayerPrefs, Resources, Application, Debug and AddComponentMenu.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    // Key and mouse states set by the host hold for the next frame only.
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<int> buttonsUp = new HashSet<int>();

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }

        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void ReleaseMouseButton(int button) { buttonsUp.Add(button); }

        internal static void Clear()
        {
            keysDown.Clear();
            buttonsUp.Clear();
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held in memory for this process only, unlike Unity's PlayerPrefs, which persist between
        /// runs.
        /// </summary>
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static string GetString(string key) { return values.TryGetValue(key, out string v) ? v : ""; }
        public static void SetString(string key, string value) { values[key] = value; }

        internal static void Clear() { values.Clear(); }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

        // Host-facing: what Load returns for that path.
        public static void Register(string path, Object obj) { registry[path] = obj; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return registry.TryGetValue(path, out Object o) && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        /// <summary>
        /// Does nothing and returns nothing here, whereas Unity's starts an unload and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        internal static void Clear() { registry.Clear(); }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine("log: " + message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
