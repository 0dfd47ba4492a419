// Stand-in for the Unity engine's device side (UnityEngine), which can't be had here: touches set
// by the start one frame at a time, a 1080 x 1920 screen, 60 frames a second, and PlayerPrefs kept
// in a file (PLAYERPREFS, else playerprefs.json in the working folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

    public enum TouchPhase { Began, Ended }

    public enum KeyCode { Escape }

    public enum SystemLanguage { English, Korean }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public struct Touch {

        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input {

        internal static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index) { return touches[index]; }

        // No key is pressed here.
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public static class Screen {

        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Time {

        public static float timeScale = 1f;

        /// <summary>
        /// Each frame counts as exactly a sixtieth of a second times timeScale; Unity measures the
        /// real time between frames.
        /// </summary>
        public static float deltaTime { get { return timeScale / 60f; } }
    }

    public static class Application {

        /// <summary>
        /// Setting it changes nothing here; frames stay at 60 a second.
        /// </summary>
        public static int targetFrameRate;
        // Android, as on the device the game ships for; a test may set another.
        public static RuntimePlatform platform = RuntimePlatform.Android;

        public static SystemLanguage systemLanguage {

            get { return (Environment.GetEnvironmentVariable("LANG") ?? string.Empty).StartsWith("ko") ? SystemLanguage.Korean : SystemLanguage.English; }
        }

        public static void OpenURL(string url) { Console.WriteLine("open URL: " + url); }
    }

    public static class Debug {

        public static void Log(object message) { Console.WriteLine("log: " + message); }
    }

    public static class PlayerPrefs {

        internal static Dictionary<string, string> prefs;

        static string path {

            get {
                string set = Environment.GetEnvironmentVariable("PLAYERPREFS");
                return string.IsNullOrEmpty(set) ? "playerprefs.json" : set;
            }
        }

        static Dictionary<string, string> Prefs() {

            if (prefs == null) {

                prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
            }
            return prefs;
        }

        static void Set(string key, string value) {

            Prefs()[key] = value;
            // Every set is written to the file at once; Unity keeps changes in memory until
            // PlayerPrefs.Save or a clean quit.
            File.WriteAllText(path, JsonSerializer.Serialize(prefs));
        }

        static string Get(string key, string missing) {

            return Prefs().TryGetValue(key, out string value) ? value : missing;
        }

        public static bool HasKey(string key) { return Prefs().ContainsKey(key); }

        public static int GetInt(string key) { return int.Parse(Get(key, "0"), CultureInfo.InvariantCulture); }
        public static float GetFloat(string key) { return float.Parse(Get(key, "0"), CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return Get(key, string.Empty); }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
    }
}
