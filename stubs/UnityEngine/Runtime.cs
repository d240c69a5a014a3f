// Stand-in for the Unity engine (not Unity): Application, Time, Input, Debug, GUI, Screen, PlayerPrefs,
// Resources and the yield instructions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal Engine.CoroutineState state;
        internal bool done;
    }

    public class Application
    {
        static string dataPath;

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>From the machine's UI culture; English when it names no language the enum knows.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                if (culture.Name.StartsWith("zh-Hant") || culture.Name == "zh-TW" || culture.Name == "zh-HK") return SystemLanguage.ChineseTraditional;
                if (culture.TwoLetterISOLanguageName == "zh") return SystemLanguage.Chinese;
                foreach (SystemLanguage language in Enum.GetValues(typeof(SystemLanguage)))
                {
                    if (language == SystemLanguage.Unknown) continue;
                    if (string.Equals(culture.EnglishName.Split(' ')[0], language.ToString(), StringComparison.OrdinalIgnoreCase)) return language;
                }
                return SystemLanguage.English;
            }
        }

        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = string.Empty;

        /// <summary>Where PlayerPrefs keeps its file. The host or a test may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string baseDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(baseDir)) baseDir = AppContext.BaseDirectory;
                    dataPath = Path.Combine(baseDir, "GameData");
                }
                return dataPath;
            }
            // Unity's persistentDataPath is read-only. Here it can be set, and setting it drops
            // the loaded PlayerPrefs so the next read loads the file at the new path.
            set { dataPath = value; PlayerPrefs.Unload(); }
        }

        /// <summary>The scene loads at the end of this frame: the old scene's objects go, then the host's builder runs.</summary>
        public static void LoadLevel(int index) { Engine.RequestLevel(index); }

        public static void LoadLevel(string name) { Engine.RequestLevel(name); }

        /// <summary>True from LoadLevel until the level has loaded at the end of the frame.</summary>
        public static bool isLoadingLevel { get { return Engine.LevelPending; } }

        public static void Quit() { Engine.Quit(); }
    }

    public class Time
    {
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float time { get { return (float)Engine.time; } }
        public static int frameCount { get { return Engine.frameCount; } }
    }

    public sealed class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key); }
        public static bool GetKey(KeyCode key) { return Engine.held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Engine.up.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return Engine.down.Contains(KeyCode.Mouse0 + button); }
    }

    public class Debug
    {
        public static void Log(object message) { Engine.Write("Log: ", message); }
        public static void LogWarning(object message) { Engine.Write("Warning: ", message); }
        public static void LogError(object message) { Engine.Write("Error: ", message); }
    }

    public class GUI
    {
        /// <summary>True in the frame after the host clicked the button with this text.</summary>
        public static bool Button(Rect position, string text) { return Engine.guiClicks.Contains(text); }
    }

    public sealed class Screen
    {
        /// <summary>
        /// Width and height start at fixed values and change only through SetResolution, unlike
        /// Unity, where they report the actual window size.
        /// </summary>
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; } = true;

        /// <summary>
        /// The new width, height and mode take effect at once in this stub, unlike Unity, which
        /// applies a resolution switch only when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    /// <summary>Kept in a JSON file under Application.persistentDataPath, written on every change.</summary>
    public class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Unload() { values = null; }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Each change is written to the file at once, unlike Unity, which keeps changes in
            // memory until Save is called or the application quits normally.
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, (double)value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : defaultValue;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static float GetFloat(string key, float defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }

        public static void DeleteAll()
        {
            values = new Dictionary<string, JsonElement>();
            if (File.Exists(FilePath)) File.Delete(FilePath);
        }
    }

    /// <summary>Loads from the Resources folder beside the program: .prefab, .png, .wav, .csv and .txt.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static void ClearCache() { cache.Clear(); }

        internal static void Remember(string key, Object asset) { cache[key] = asset; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (string ext in new[] { ".prefab", ".png", ".wav", ".csv", ".txt" })
            {
                Type made = ext == ".prefab" ? typeof(GameObject) : ext == ".png" ? typeof(Texture2D) : ext == ".wav" ? typeof(AudioClip) : typeof(TextAsset);
                if (!systemTypeInstance.IsAssignableFrom(made)) continue;
                string key = path + ext;
                Object asset;
                if (cache.TryGetValue(key, out asset)) return asset;
                string file = Path.Combine(Root, path + ext);
                if (!File.Exists(file)) continue;
                string name = Path.GetFileNameWithoutExtension(file);
                switch (ext)
                {
                    case ".prefab": return Serializer.LoadPrefab(key, File.ReadAllText(file));
                    // The texture is 0 by 0 and the PNG's pixels are never read, unlike Unity,
                    // which loads the image into the texture.
                    case ".png": asset = new Texture2D(0, 0) { name = name }; break;
                    // The clip gets only a name and no audio data is read from the file, unlike
                    // Unity, which imports the samples.
                    case ".wav": asset = new AudioClip { name = name }; break;
                    default: asset = new TextAsset(File.ReadAllText(file)) { name = name }; break;
                }
                cache[key] = asset;
                return asset;
            }
            return null;
        }
    }
}
