// Plain stand-in for Unity's Application, Screen, QualitySettings, Resources, PlayerPrefs and Debug.
// Host API (not Unity's): Application.scenes, Resources.prefabs, settable Screen and language.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SystemLanguage { English, Spanish, French, German, Italian, Portuguese, Unknown }

    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string loadedLevelName = "";
        // Host API: the scene builders, by level name.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        // As in Unity, the level loads at the end of the frame.
        public static void LoadLevel(string name)
        {
            Host.pendingLevel = name;
        }

        internal static void Load(string name)
        {
            loadedLevelName = name;
            Action build;
            if (scenes.TryGetValue(name, out build)) build();
        }

        internal static void Reset()
        {
            systemLanguage = SystemLanguage.English;
            loadedLevelName = "";
            scenes.Clear();
            Screen.width = 1080;
            Screen.height = 1920;
            Screen.dpi = 0;
            QualitySettings.level = 0;
        }
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
        public static float dpi;
    }

    public static class QualitySettings
    {
        public static int level;
        public static int GetQualityLevel() { return level; }
    }

    public static class Resources
    {
        // Host API: prefabs by path; they are kept out of the scene.
        public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static void Register(string path, GameObject prefab)
        {
            GameObject.all.RemoveAll(g => g.transform.root == prefab.transform);
            prefabs[path] = prefab;
        }

        // A path with no prefab gives a blank placeholder named after it.
        public static Object Load(string path)
        {
            if (!prefabs.ContainsKey(path)) prefabs[path] = new GameObject(path, false);
            return prefabs[path];
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.ContainsKey(key) ? (int)values[key] : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.ContainsKey(key) ? (string)values[key] : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        // Host API: false keeps Log quiet (errors still print).
        public static bool logging = true;

        public static void Log(object message)
        {
            if (logging) Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Host.Errors.Add(message.ToString());
            Console.Error.WriteLine(message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
