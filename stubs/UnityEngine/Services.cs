// Stand-in for UnityEngine's PlayerPrefs, JsonUtility, Input, Screen and Application: state the host sets and reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
namespace UnityEngine
{
    /// <summary>
    /// Keeps preferences, JSON conversion, input, screen and application state in static fields the
    /// host sets and reads directly; preferences are cached per path and written to a JSON file
    /// each time a value changes.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path;
        static Dictionary<string, object> data;
        static string loadedPath;
        static readonly JsonSerializerOptions fileOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };
        static Dictionary<string, object> Data
        {
            get
            {
                if (data == null || loadedPath != path)
                {
                    data = new Dictionary<string, object>();
                    loadedPath = path;
                    if (path != null && File.Exists(path))
                        foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
                            data[kv.Key] = kv.Value.ValueKind == JsonValueKind.Number ? kv.Value.GetInt32() : kv.Value.GetString();
                }
                return data;
            }
        }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        static void Set(string key, object value)
        {
            if (Data.TryGetValue(key, out object old) && old.Equals(value))
                return;
            Data[key] = value;
            // Writes the file at once on every changed value, unlike Unity, which keeps
            // preferences in memory until Save or quit.
            Save();
        }
        public static void DeleteAll()
        {
            Data.Clear();
            Save();
        }
        public static void Save()
        {
            if (path == null)
                return;
            File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(Data, fileOptions));
            File.Move(path + ".tmp", path, true);
        }
    }
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { KeepSerializedFields } }
        };
        static void KeepSerializedFields(JsonTypeInfo ti)
        {
            if (ti.Kind != JsonTypeInfoKind.Object)
                return;
            for (int i = ti.Properties.Count - 1; i >= 0; i--)
                if (!(ti.Properties[i].AttributeProvider is FieldInfo f) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                    ti.Properties.RemoveAt(i);
            for (Type t = ti.Type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsDefined(typeof(SerializeField), false))
                    {
                        JsonPropertyInfo p = ti.CreateJsonPropertyInfo(f.FieldType, f.Name);
                        p.Get = f.GetValue;
                        p.Set = f.SetValue;
                        ti.Properties.Add(p);
                    }
            foreach (JsonPropertyInfo p in ti.Properties)
            {
                Type t = p.PropertyType;
                object empty = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
                    : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Activator.CreateInstance(t) : null;
                Func<object, object> get = p.Get;
                if (empty != null && get != null)
                    p.Get = o => get(o) ?? empty;
            }
        }
        public static string ToJson(object obj)
        {
            return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
        }
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
    public enum KeyCode { Escape = 27 }
    public struct Touch
    {
        public Vector2 position;
    }
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, (bool held, int frame)> buttons = new Dictionary<string, (bool held, int frame)>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static float GetAxisRaw(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static bool GetButton(string buttonName) { return buttons.TryGetValue(buttonName, out var b) && b.held; }
        public static bool GetButtonDown(string buttonName) { return ChangedThisFrame(buttonName, true); }
        public static bool GetButtonUp(string buttonName) { return ChangedThisFrame(buttonName, false); }
        static bool ChangedThisFrame(string name, bool held)
        {
            return buttons.TryGetValue(name, out var b) && b.held == held && b.frame == Time.frameCount;
        }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetButton(string buttonName, bool held)
        {
            if (GetButton(buttonName) != held)
                buttons[buttonName] = (held, Time.frameCount + 1);
        }
        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
                keys.Add(key);
            else
                keys.Remove(key);
        }
        public static void Reset()
        {
            axes.Clear();
            buttons.Clear();
            keys.Clear();
            touches.Clear();
            mousePosition = default;
            acceleration = default;
        }
    }
    public static class Screen
    {
        static Rect? safe;
        /// <summary>
        /// Stays at a fixed 1080 by 1920 until SetResolution is called, unlike Unity, which reports
        /// the real screen or window size.
        /// </summary>
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        /// <summary>
        /// Settable here, while Unity's safeArea is read-only; with no value set it covers the
        /// whole screen.
        /// </summary>
        public static Rect safeArea { get { return safe ?? new Rect(0, 0, width, height); } set { safe = value; } }
        public static void SetResolution(int w, int h)
        {
            width = w;
            height = h;
        }
    }
    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static int targetFrameRate = -1;
        public static bool quitRequested;
        /// <summary>
        /// Only records the request, unlike Unity, where Quit closes the running player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }
}
