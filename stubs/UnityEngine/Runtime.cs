// Stand-in for Unity's runtime services: Debug, Time, Input, Screen, Application, PlayerPrefs,
// JsonUtility, Resources, Camera, the asset types, sound, animation, sprites, particles and the
// script attributes. Sound prints a line where a device would play it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Warnings and errors print as plain lines here, unlike Unity, which marks them by
        /// severity in its log.
        /// </summary>
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        /// <summary>
        /// Fixed at 0.02 and read-only here, unlike Unity, where the fixed timestep can be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    /// <summary>
    /// Mouse button 0 and its position, set by the host; a button-up lasts one frame.
    /// </summary>
    public static class Input
    {
        internal static bool _held;
        internal static bool _up;
        internal static Vector3 _position;

        public static Vector3 mousePosition { get { return _position; } }
        /// <summary>
        /// Only button 0 can ever be held here, while Unity also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && _held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi = 480;
    }

    public enum SystemLanguage
    {
        Chinese,
        English,
        ChineseSimplified,
        ChineseTraditional,
        Unknown
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        private static string _persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        /// <summary>
        /// A folder the host may set; it is made when first asked for.
        /// </summary>
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(_persistentDataPath).FullName; }
            // Settable here, unlike Unity, where the path is read-only and chosen by the platform.
            set { _persistentDataPath = value; }
        }

        /// <summary>
        /// From the process's UI culture, as a device reports its language.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                if (culture.Name == "zh-TW" || culture.Name == "zh-HK" || culture.Name.StartsWith("zh-Hant"))
                {
                    return SystemLanguage.ChineseTraditional;
                }
                if (culture.Name.StartsWith("zh-"))
                {
                    return SystemLanguage.ChineseSimplified;
                }
                SystemLanguage language;
                string neutral = culture.IsNeutralCulture ? culture.EnglishName : culture.Parent.EnglishName;
                return Enum.TryParse(neutral, out language) ? language : SystemLanguage.Unknown;
            }
        }

        public static void OpenURL(string url)
        {
            // Only prints the address, where Unity opens it on the device.
            Console.WriteLine("[url] " + url);
        }
    }

    /// <summary>
    /// Kept in one file in Application.persistentDataPath, as a device keeps them between starts:
    /// read when first used, written when a value is set; ints are JSON numbers, strings strings.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> _values;

        public static int GetInt(string key, int defaultValue = 0) { return (int)Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return (string)Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
                        {
                            _values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? (object)pair.Value.GetInt32() : pair.Value.GetString();
                        }
                    }
                }
                return _values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Rewrites the whole file on every set, whereas Unity keeps changes in memory until
            // Save is called or the application quits.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(_values));
        }

        private static object Get(string key, object defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value.GetType() == defaultValue.GetType() ? value : defaultValue;
        }
    }

    /// <summary>
    /// Public fields to and from JSON, enums as numbers.
    /// </summary>
    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also reads and writes public properties, which Unity's JsonUtility
        /// ignores.
        /// </summary>
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, _options); }
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), _options); }
    }

    /// <summary>
    /// Reads the output folder's Resources/: text files as TextAsset, .png as a blank Sprite or
    /// Texture2D, .ttf as a Font, and the prefabs the host registers; missing gives null.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            GameObject prefab;
            if (_prefabs.TryGetValue(path, out prefab))
            {
                return prefab as T;
            }
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
            {
                Object asset;
                switch (Path.GetExtension(file))
                {
                    case ".png":
                        asset = typeof(T) == typeof(Texture2D) ? new Texture2D() : new Sprite();
                        break;
                    case ".ttf":
                        asset = new Font();
                        break;
                    default:
                        asset = new TextAsset(File.ReadAllText(file));
                        break;
                }
                asset.name = Path.GetFileName(path);
                if (asset is T)
                {
                    return (T)asset;
                }
            }
            return null;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return Engine.Objects.Where(go => go.activeInHierarchy && go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        /// <summary>
        /// Orthographic: the screen's height spans twice orthographicSize around the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Always treats the camera as orthographic and ignores its rotation, unlike Unity,
            // which also handles perspective cameras.
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 center = transform.position;
            return new Vector3(center.x + (position.x - Screen.width / 2f) * unitsPerPixel, center.y + (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name = "Sprite") { this.name = name; }
    }

    public class Texture2D : Object
    {
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            public float duration;
        }

        public MainModule main;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { _bools[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            return _bools.TryGetValue(name, out value) && value;
        }
    }

    /// <summary>
    /// Prints a line for each sound that a device would play; a muted source prints nothing.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;

        public void Play()
        {
            if (!mute)
            {
                Console.WriteLine("[audio] " + name + " plays " + clip.name + (loop ? " (loop)" : ""));
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute)
            {
                Console.WriteLine("[audio] " + name + " plays " + clip.name);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The listed types are ignored here, while Unity adds the required components when the
        /// script is added.
        /// </summary>
        public RequireComponent(params Type[] types) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DisallowMultipleComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
