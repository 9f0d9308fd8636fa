// Stand-in for Unity's Application, Time and PlayerPrefs. Paths and reachability come from environment
// variables (UNITY_PERSISTENT_DATA_PATH, UNITY_STREAMING_ASSETS_PATH, UNITY_INTERNET_REACHABILITY) or setters;
// unset paths are fresh temp folders. Time advances only through Engine.Frame.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void ClearLogHandlers() => logMessageReceived = null;

        static string persistent, streaming;
        static NetworkReachability? reach;

        public static string persistentDataPath
        {
            get => persistent ??= FromEnv("UNITY_PERSISTENT_DATA_PATH", "unity-persistent-");
            // Unity's persistentDataPath is read-only; this setter lets a run pick the folder, and
            // it creates that folder.
            set { persistent = value; if (value != null) Directory.CreateDirectory(value); }
        }
        public static string streamingAssetsPath
        {
            get => streaming ??= FromEnv("UNITY_STREAMING_ASSETS_PATH", "unity-streaming-");
            set => streaming = value;
        }
        public static NetworkReachability internetReachability
        {
            // Unity reports the device's real network state; here it is NotReachable unless the
            // variable names a value (case-insensitive) or the setter is used.
            get => reach ??= Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_INTERNET_REACHABILITY"), true, out NetworkReachability r) ? r : NetworkReachability.NotReachable;
            set => reach = value;
        }
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;

        static string FromEnv(string name, string prefix)
        {
            var v = Environment.GetEnvironmentVariable(name);
            if (string.IsNullOrEmpty(v)) return Directory.CreateTempSubdirectory(prefix).FullName;
            Directory.CreateDirectory(v);
            return Path.GetFullPath(v);
        }

        internal static int mainThreadId;
        [ThreadStatic] static bool raising;
        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            if (raising || (mainThreadId != 0 && mainThreadId != Environment.CurrentManagedThreadId)) return;
            raising = true;
            try { logMessageReceived?.Invoke(condition, stackTrace, type); }
            catch (Exception e) { Console.Error.WriteLine("[logMessageReceived handler] " + e); }
            finally { raising = false; }
        }
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Same clock as time; Unity's realtimeSinceStartup ignores Time.timeScale, which this stub
        /// lacks.
        /// </summary>
        public static float realtimeSinceStartup => (float)now;
        public static int frameCount { get; internal set; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string loadedFrom;

        static string FilePath => Path.TrimEndingDirectorySeparator(Path.GetFullPath(Application.persistentDataPath)) + ".prefs.json";

        static Dictionary<string, object> Prefs
        {
            get
            {
                var file = FilePath;
                if (prefs != null && loadedFrom == file) return prefs;
                prefs = new Dictionary<string, object>();
                loadedFrom = file;
                if (File.Exists(file))
                    foreach (var p in JObject.Parse(File.ReadAllText(file)).Properties())
                        prefs[p.Name] = p.Value.Type == JTokenType.Integer ? (object)p.Value.Value<int>()
                            : p.Value.Type == JTokenType.Float ? p.Value.Value<float>() : (object)p.Value.Value<string>();
                return prefs;
            }
        }

        static T Get<T>(string key, T def) => Prefs.TryGetValue(key, out var v) && v is T t ? t : def;
        /// <summary>
        /// Every Set rewrites the JSON file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        static void Set(string key, object value) { Prefs[key] = value; Save(); }

        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static string GetString(string key) => Get(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
    }
}
