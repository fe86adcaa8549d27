// Stand-ins for Unity's Time, Input, KeyCode, PlayerPrefs (kept in a file), JsonUtility,
// Application, Debug, GUILayout, Gizmos, the yield instructions and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time, realtimeSinceStartup;
        public static float fixedDeltaTime = Engine.FrameStep;
        public static float timeScale = 1f;
        public static int frameCount;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate { }
    public class WaitForEndOfFrame { }

    /// <summary>
    /// Holds only these keys, numbered from 0 in this order, unlike Unity, where Space is 32 and
    /// Alpha0 is 48, so values cast to int differ.
    /// </summary>
    public enum KeyCode
    {
        None, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Space, Escape, Return, LeftShift, E, F, P, Q
    }

    /// <summary>Fed by the host: keys and buttons down for one frame, axes held until changed.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void PressButton(string name) { buttonsDown.Add(name); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        internal static void EndFrame() { keysDown.Clear(); buttonsDown.Clear(); }
        internal static void Clear() { EndFrame(); axes.Clear(); }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }

        public static float GetAxis(string name)
        {
            float v;
            return axes.TryGetValue(name, out v) ? v : 0f;
        }
    }

    /// <summary>Kept in a file whose place can be set; Save writes it.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string path = "PlayerPrefs.txt";

        public static string Path
        {
            get { return path; }
            set { path = value; values = null; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(path))
                    foreach (var line in File.ReadAllLines(path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            int v; return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        /// <summary>
        /// Values are kept as text, so a key set with SetInt reads back here through GetFloat,
        /// unlike Unity, which keeps each value's type and returns the default on a mismatch.
        /// </summary>
        public static float GetFloat(string key, float defaultValue)
        {
            float v; return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }

        public static void Save()
        {
            File.WriteAllLines(path, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
    }

    /// <summary>Public and [SerializeField] fields, nested [Serializable] classes, lists, arrays and vectors.</summary>
    public static class JsonUtility
    {
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var list = new List<FieldInfo>();
            // Fields holding a UnityEngine.Object are dropped from both writing and reading,
            // unlike Unity, which writes such references as an instance ID.
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || t.IsValueType)
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !typeof(Object).IsAssignableFrom(f.FieldType)));
            return list;
        }

        public static string ToJson(object obj)
        {
            var sb = new StringBuilder();
            Write(sb, obj);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object v)
        {
            if (v == null) { sb.Append("null"); return; }
            var t = v.GetType();
            if (v is string) sb.Append(JsonSerializer.Serialize((string)v));
            else if (v is bool) sb.Append((bool)v ? "true" : "false");
            else if (t.IsEnum) sb.Append(Convert.ToInt32(v));
            else if (v is float) sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (v is double) sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t.IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (v is IList)
            {
                sb.Append('[');
                bool first = true;
                foreach (var item in (IList)v) { if (!first) sb.Append(','); first = false; Write(sb, item); }
                sb.Append(']');
            }
            else
            {
                sb.Append('{');
                bool first = true;
                foreach (var f in Fields(t))
                {
                    if (!first) sb.Append(',');
                    first = false;
                    sb.Append('"').Append(f.Name).Append("\":");
                    Write(sb, f.GetValue(v));
                }
                sb.Append('}');
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            // As in Unity: an empty document leaves the object and is reported as a parse error.
            if (string.IsNullOrEmpty(json)) throw new ArgumentException("JSON parse error: The document is empty.");
            using (var doc = JsonDocument.Parse(json)) Fill(doc.RootElement, objectToOverwrite);
        }

        static void Fill(JsonElement e, object target)
        {
            foreach (var f in Fields(target.GetType()))
            {
                JsonElement v;
                if (e.TryGetProperty(f.Name, out v)) f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
            }
        }

        static object Read(JsonElement e, Type t, object current)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return e.GetString();
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsEnum) return Enum.ToObject(t, e.GetInt32());
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t.IsArray)
            {
                var items = e.EnumerateArray().Select(x => Read(x, t.GetElementType(), null)).ToArray();
                var arr = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (typeof(IList).IsAssignableFrom(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in e.EnumerateArray()) list.Add(Read(x, t.GetGenericArguments()[0], null));
                return list;
            }
            object o = current ?? Activator.CreateInstance(t, true);
            Fill(e, o);
            return o;
        }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Engine.Urls.Add(url); }
    }

    public static class Debug
    {
        static void Write(string kind, object message)
        {
            string line = kind + (message == null ? "Null" : message.ToString());
            Engine.Log.Add(line);
            Engine.Print(line);
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("warning: ", message); }
        public static void LogError(object message) { Write("error: ", message); }
    }

    public static class GUILayout
    {
        public static void Label(string text) { Engine.GuiLabels.Add(text); }
    }

    /// <summary>Editor-only drawing: does nothing here.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    /// <summary>
    /// The header text is dropped, unlike Unity, which keeps it in a public header field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    /// <summary>
    /// The limits are dropped, unlike Unity, which keeps them in public min and max fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
