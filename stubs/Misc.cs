// Stand-in for UnityEngine's services: Input (keys the host holds), Time (a fixed 1/60 s frame), Debug
// (to standard error), Application, PlayerPrefs (a file in persistentDataPath), JsonUtility (public
// fields through System.Text.Json), Resources (what the host registered), SceneManager, Gizmos and
// the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift, RightShift, LeftControl, RightControl
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key) && !Engine.previousKeys.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
        public static float fixedDeltaTime => Engine.FrameTime;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, string text, string trace = "")
        {
            Console.Error.WriteLine(type == LogType.Log ? text : $"{type}: {text}");
            Application.Raise(text, trace, type);
        }
        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null");
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null");
        public static void LogException(Exception e) => Write(LogType.Exception, $"{e.GetType().Name}: {e.Message}", e.StackTrace ?? "");
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Raise(string text, string trace, LogType type) => logMessageReceived?.Invoke(text, trace, type);
        public static string persistentDataPath => Engine.PersistentDataPath;
        /// <summary>
        /// In the editor outside play mode Unity gives false here; this stub is always true.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>
        /// Unity closes the player; here a flag is only raised, and the caller goes on running.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Engine.LoadResource(path) as T;
    }

    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.json";
        static string loadedFrom;
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

        /// <summary>
        /// Unity keeps PlayerPrefs in a platform store rather than in this JSON file under
        /// persistentDataPath.
        /// </summary>
        static string PrefsPath => Path.Combine(Application.persistentDataPath, FileName);

        static Dictionary<string, JsonElement> Values()
        {
            if (loadedFrom != PrefsPath)
            {
                loadedFrom = PrefsPath;
                values = File.Exists(loadedFrom)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom))
                    : new Dictionary<string, JsonElement>();
            }
            return values;
        }

        static void Set(string key, object value)
        {
            Values()[key] = JsonSerializer.SerializeToElement(value);
            // Each Set writes the whole file at once, whereas Unity keeps changes in memory until
            // Save or quit.
            Save();
        }

        internal static void Forget() { loadedFrom = null; values = new Dictionary<string, JsonElement>(); }
        public static bool HasKey(string key) => Values().ContainsKey(key);
        public static void DeleteKey(string key) { if (Values().Remove(key)) Save(); }
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") =>
            Values().TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values().TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(PrefsPath, JsonSerializer.Serialize(Values()));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = Options(false), pretty = Options(true);

        static JsonSerializerOptions Options(bool indented) => new JsonSerializerOptions
        {
            IncludeFields = true,
            WriteIndented = indented,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        // System.Text.Json's IncludeFields takes only public fields, so private
                        // fields marked [SerializeField] are dropped here, though Unity's
                        // JsonUtility writes them.
                        if (info.Kind != JsonTypeInfoKind.Object) return;
                        foreach (JsonPropertyInfo p in info.Properties.ToList())
                            if (!(p.AttributeProvider is FieldInfo f) || f.IsNotSerialized || typeof(System.Collections.IDictionary).IsAssignableFrom(f.FieldType))
                                info.Properties.Remove(p);
                    }
                }
            }
        };

        public static string ToJson(object obj, bool prettyPrint = false) => JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly Engine.SceneData data;
        internal Scene(Engine.SceneData data) { this.data = data; }
        public string name => data?.name;
    }

    public static class SceneManager
    {
        public static int sceneCount => Engine.scenes.Count;
        public static Scene GetSceneAt(int index) => new Scene(Engine.scenes[index]);

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            Engine.QueueSceneOp(() =>
            {
                op.isDone = true;
                if (!Engine.HasScene(sceneName)) { Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings"); return; }
                if (mode == LoadSceneMode.Single)
                    foreach (Engine.SceneData s in Engine.scenes.ToList()) Engine.UnloadScene(s);
                Engine.BuildScene(sceneName);
            });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.QueueSceneOp(() =>
            {
                Engine.SceneData scene = Engine.scenes.FirstOrDefault(s => s.name == sceneName);
                if (scene != null) Engine.UnloadScene(scene);
                else Debug.LogError($"Scene to unload is invalid: {sceneName}");
                op.isDone = true;
            });
            return op;
        }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        /// <summary>
        /// Unity logs a failed assertion as LogType.Assert through Debug.LogAssertion, or throws
        /// when raiseExceptions is set; here it is logged as LogType.Error.
        /// </summary>
        public static void IsTrue(bool condition, string message = null) { if (!condition) Debug.LogError("Assertion failed " + message); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
}
