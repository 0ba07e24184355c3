/*
 * Stand-in for the Unity engine's time, input, screen, application, scene loading, PlayerPrefs and
 * log. Time and touches are set by Engine for each frame; Application.OpenURL prints the address
 * in place of the phone's browser; PlayerPrefs keeps its values in a JSON file (PLAYERPREFS_FILE,
 * by default PlayerPrefs.json in the working folder) so that a later run reads them back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount => touches.Length;
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public class AsyncOperation
    {
        internal readonly string sceneName;

        internal AsyncOperation(string sceneName) { this.sceneName = sceneName; }

        /// <summary>Loading stops at 0.9 until allowSceneActivation; the scene is then switched at the end of the frame.</summary>
        public float progress => isDone ? 1f : 0.9f;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public static class Application
    {
        public static AsyncOperation LoadLevelAsync(string levelName) => Engine.LoadAsync(levelName);

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        public static NetworkReachability internetReachability => Phone.Connected ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WWW
    {
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedFrom;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string p && p != "" ? p : "PlayerPrefs.json";

        /// <summary>The values of the current file, read again whenever the setting names another file.</summary>
        static Store Values
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    store = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(loadedFrom)) : new Store();
                }
                return store;
            }
        }

        static void Write() => File.WriteAllText(loadedFrom, JsonSerializer.Serialize(store));

        public static void SetInt(string key, int value) { Values.ints[key] = value; Write(); }

        public static void SetFloat(string key, float value) { Values.floats[key] = value; Write(); }

        public static void SetString(string key, string value) { Values.strings[key] = value; Write(); }

        public static int GetInt(string key) => Values.ints.TryGetValue(key, out int v) ? v : 0;

        public static float GetFloat(string key) => Values.floats.TryGetValue(key, out float v) ? v : 0;

        public static string GetString(string key) => Values.strings.TryGetValue(key, out string v) ? v : "";
    }
}
