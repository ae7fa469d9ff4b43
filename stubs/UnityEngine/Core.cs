// Stand-in for the Unity engine's services (UnityEngine): Time, Debug, PlayerPrefs, JsonUtility,
// Resources, assets, Screen, Camera, Input, Application, attributes and yield instructions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Advances only with the host's frames here, not with the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to the host's Output with a level prefix, not to a Unity console; nothing is
        /// written when Output is null.
        /// </summary>
        public static void Log(object message) => EngineHost.Output?.Invoke("[Log] " + message);
        public static void LogWarning(object message) => EngineHost.Output?.Invoke("[Warning] " + message);
        public static void LogError(object message) => EngineHost.Output?.Invoke("[Error] " + message);
        public static void LogException(Exception e) => EngineHost.Output?.Invoke("[Exception] " + e);
    }

    /// <summary>Key-value store, written to the file the host names on every change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values = new Dictionary<string, object>();
        private static string _path;

        internal static void Open(string path)
        {
            _path = path;
            _values = path != null && File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path))
                : new Dictionary<string, object>();
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            _values.TryGetValue(key, out var v) && !(v is string) ? Convert.ToInt32(v) : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            _values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        private static void Set(string key, object value)
        {
            _values[key] = value;
            // Unity keeps changes in memory until PlayerPrefs.Save or quit; here each set rewrites
            // the whole file at once.
            Save();
        }

        private static void Save()
        {
            if (_path != null)
            {
                File.WriteAllText(_path, JsonConvert.SerializeObject(_values, Formatting.Indented));
            }
        }
    }

    /// <summary>Hands on to Newtonsoft.Json with Unity's rule: public fields and [SerializeField] ones.</summary>
    public static class JsonUtility
    {
        private class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => (f.IsPublic && !f.IsNotSerialized) || f.GetCustomAttribute<SerializeField>() != null)
                    .Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, _settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, _settings);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

        /// <summary>
        /// TextAsset from Resources/&lt;path&gt;.txt beside the program; GameObject from the prefabs
        /// the host registered; Sprite as a blank placeholder.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T : null;
            }
            if (typeof(T) == typeof(GameObject))
            {
                return _prefabs.TryGetValue(path, out var go) && go ? go as T : null;
            }
            if (typeof(T) == typeof(Sprite))
            {
                if (!_sprites.TryGetValue(path, out var sprite))
                {
                    // Unlike Unity, which gives null for a missing sprite, any path yields a blank
                    // sprite, the same one on each later call.
                    sprite = new Sprite { name = path };
                    _sprites[path] = sprite;
                }
                return sprite as T;
            }
            return null;
        }

        internal static void Reset()
        {
            _prefabs.Clear();
            _sprites.Clear();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    /// <summary>Blank placeholder for missing art.</summary>
    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class Font : Object
    {
        public Material material;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 540;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Engine.ActiveComponents<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>Orthographic: screen pixels map to world units around the camera's position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            // Ignores rotation and projection: with orthographicSize 540 and height 1080 one pixel
            // is one unit, so screen (960, 540, 0) maps to the camera's own position; Unity also
            // handles rotated and perspective cameras.
            float unit = orthographicSize * 2 / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(p.x + (screen.x - Screen.width / 2f) * unit, p.y + (screen.y - Screen.height / 2f) * unit, p.z + screen.z);
        }
    }

    public enum TouchPhase
    {
        Began,
        Ended
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Mouse input as the host delivers it; a desktop player has no touches.</summary>
    public static class Input
    {
        internal static bool _held;
        internal static bool _down;
        internal static bool _up;

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
        public static bool GetMouseButtonDown(int button) => button == 0 && _down;
        /// <summary>
        /// Only the left button (0) is ever reported pressed here.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && (_held || _down);
        public static bool GetMouseButtonUp(int button) => button == 0 && _up;

        internal static void EndFrame()
        {
            _down = false;
            _up = false;
        }

        internal static void Reset()
        {
            _held = _down = _up = false;
            mousePosition = Vector3.zero;
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            // The URL is recorded and logged; no browser opens, unlike Unity.
            OpenedUrls.Add(url);
            Debug.Log("OpenURL " + url);
        }
    }

    /// <summary>Java bridge: there is no Java off Android, so nothing creates one here.</summary>
    public class AndroidJavaClass
    {
        /// <summary>
        /// Does nothing here; Unity's version calls the named static Java method.
        /// </summary>
        public void CallStatic(string methodName, params object[] args)
        {
        }
    }

    public class WaitForSeconds
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type m_Type0;

        public RequireComponent(Type type)
        {
            m_Type0 = type;
        }
    }
}
