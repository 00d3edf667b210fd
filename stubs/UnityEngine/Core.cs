// Stand-in for Unity's engine: Time, Debug, Input, Application, settings, attributes, PlayerPrefs,
// Resources and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        static float scaled;
        internal static bool inFixed;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        static float frameDelta;
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
        public static float time { get { return scaled; } }
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            frameDelta = dt * timeScale;
            scaled += frameDelta;
        }
        internal static void Reset() { scaled = 0; frameDelta = 0; frameCount = 0; timeScale = 1f; inFixed = false; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception)
        {
            Engine.exceptions++;
            Console.WriteLine("Exception: " + exception);
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    /// <summary>Keys and axes are set by the host, as the player's device would.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> release = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

        /// <summary>Stand-in only: the key goes down now and comes up after the next frame.</summary>
        public static void PressKey(KeyCode key) { held.Add(key); down.Add(key); release.Add(key); }
        /// <summary>Stand-in only: an axis keeps its value until set again.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void EndFrame()
        {
            down.Clear();
            foreach (KeyCode k in release) held.Remove(k);
            release.Clear();
        }
        internal static void Reset() { held.Clear(); down.Clear(); release.Clear(); axes.Clear(); }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage
    {
        Belarusian = 2, Bulgarian = 4, Chinese = 6, English = 10, French = 14, German = 15, Portuguese = 28,
        Russian = 30, Spanish = 34, Turkish = 37, Ukrainian = 38, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        /// <summary>The game is an Android build.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// Setting this has no effect in this stub, since frames run only as the host drives them;
        /// in Unity it caps the frame rate.
        /// </summary>
        public static int targetFrameRate = -1;

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only these nine languages are mapped, from the current culture; any other gives
                // Unknown, and Chinese never becomes ChineseSimplified or ChineseTraditional,
                // whereas Unity reports the device's language itself.
                switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
                {
                    case "de": return SystemLanguage.German;
                    case "fr": return SystemLanguage.French;
                    case "pt": return SystemLanguage.Portuguese;
                    case "ru": return SystemLanguage.Russian;
                    case "uk": return SystemLanguage.Ukrainian;
                    case "es": return SystemLanguage.Spanish;
                    case "tr": return SystemLanguage.Turkish;
                    case "zh": return SystemLanguage.Chinese;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>Sends OnApplicationQuit, destroys the scene, saves the prefs and ends the host's loop.</summary>
        public static void Quit() { Engine.Quit(); }
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static int vSyncCount = 1;
        public static int antiAliasing;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState = CursorLockMode.None;
    }

    [Serializable]
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    /// <summary>Saved values, kept in a file so that a later run continues.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// The values live in a tab-separated UTF-8 text file beside the program, read on first
        /// use, rather than in the platform's own store that Unity uses (SharedPreferences on
        /// Android).
        /// </summary>
        static Dictionary<string, object> values;
        static string file = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlayerPrefs.txt");

        /// <summary>Stand-in only: the file the prefs live in; setting it reads that file.</summary>
        public static string path { get { return file; } set { file = value; values = null; } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length != 3) continue;
                        string key = Unescape(parts[1]), v = Unescape(parts[2]);
                        if (parts[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
                        else if (parts[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
                        else values[key] = v;
                    }
                return values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        /// <summary>
        /// A key holding an int or string gives the default here, and so does a key with no value.
        /// </summary>
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string v = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            string dir = System.IO.Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(file, sb.ToString(), new UTF8Encoding(false));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        internal TextAsset(string name, string text) { this.name = name; this.text = text; }
    }

    /// <summary>Prefabs the host registers under a path; otherwise a text file from the Resources folder beside the program.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Stand-in only: what the build's Resources folder holds at that path.</summary>
        public static void Register(string path, Object asset) { assets[path] = asset; }
        internal static void Reset() { assets.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (assets.TryGetValue(path, out Object asset) && systemTypeInstance.IsInstanceOfType(asset)) return asset;
            // With no registered asset, only a TextAsset can come back, read from a file with one
            // of these four extensions; any other type gives null, whereas Unity loads any asset
            // type from the build.
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            string dir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
            foreach (string ext in new[] { ".xml", ".txt", ".json", ".bytes" })
            {
                string file = System.IO.Path.Combine(dir, path + ext);
                if (File.Exists(file)) return new TextAsset(System.IO.Path.GetFileName(path), File.ReadAllText(file, Encoding.UTF8));
            }
            return null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex); }
        /// <summary>
        /// The mode is ignored, so an Additive load still replaces the whole scene, unlike Unity,
        /// which adds the scene beside the loaded ones.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Engine.LoadSceneAsync(sceneBuildIndex); }
    }
}
