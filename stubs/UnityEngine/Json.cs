// Stand-in for the Unity engine (UnityEngine): JsonUtility — ToJson / FromJson over the fields
// Unity serializes (public or [SerializeField]; numbers, bools, strings, enums as numbers, arrays, List<T>, nested
// classes and structs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            using (var doc = JsonDocument.Parse(json)) return (T)ReadObject(doc.RootElement, Activator.CreateInstance(typeof(T), true));
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            foreach (var f in Object.SerializedFields(t)) if (Supported(f.FieldType)) yield return f;
        }

        static bool Supported(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return !t.GetElementType().IsArray && Supported(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Supported(t.GetGenericArguments()[0]);
            // Unity wants [Serializable] on nested classes; this stand-in takes any plain class or struct.
            return !t.IsInterface && !t.IsAbstract && !typeof(IDictionary).IsAssignableFrom(t);
        }

        // ---- writing ----
        static void WriteObject(StringBuilder sb, object obj, int depth)
        {
            sb.Append('{');
            bool first = true;
            foreach (var f in Fields(obj.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                WriteString(sb, f.Name);
                sb.Append(':');
                WriteValue(sb, f.GetValue(obj), f.FieldType, depth + 1);
            }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type t, int depth)
        {
            if (t == typeof(string)) WriteString(sb, (string)v ?? "");
            else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
            else if (t.IsEnum) sb.Append(Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture));
            else if (t == typeof(float)) sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(double)) sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t.IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (t.IsArray || typeof(IList).IsAssignableFrom(t))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                sb.Append('[');
                int n = 0;
                if (v != null)
                    foreach (var e in (IList)v)
                    {
                        if (n++ > 0) sb.Append(',');
                        WriteValue(sb, e, et, depth + 1);
                    }
                sb.Append(']');
            }
            else if (v != null || depth < 10) WriteObject(sb, v ?? Activator.CreateInstance(t, true), depth);
            else sb.Append("{}");
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // ---- reading ----
        static object ReadObject(JsonElement e, object obj)
        {
            if (e.ValueKind != JsonValueKind.Object) return obj;
            foreach (var f in Fields(obj.GetType()))
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(obj, ReadValue(v, f.FieldType, f.GetValue(obj)));
            return obj;
        }

        static object ReadValue(JsonElement e, Type t, object current)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String:
                    return t == typeof(string) ? e.GetString() : current;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return t == typeof(bool) ? e.GetBoolean() : current;
                case JsonValueKind.Number:
                    if (t.IsEnum) return Enum.ToObject(t, e.GetInt64());
                    if (t == typeof(bool)) return e.GetDouble() != 0;
                    return t.IsPrimitive ? Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture) : current;
                case JsonValueKind.Array:
                    var et = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
                    if (et == null) return current;
                    var items = new List<object>();
                    foreach (var x in e.EnumerateArray())
                        items.Add(ReadValue(x, et, et.IsValueType || et == typeof(string) ? Default(et) : Activator.CreateInstance(et, true)));
                    if (t.IsArray)
                    {
                        var a = Array.CreateInstance(et, items.Count);
                        for (int i = 0; i < a.Length; i++) a.SetValue(items[i], i);
                        return a;
                    }
                    var l = (IList)Activator.CreateInstance(t);
                    foreach (var x in items) l.Add(x);
                    return l;
                case JsonValueKind.Object:
                    if (t.IsPrimitive || t == typeof(string)) return current;
                    return ReadObject(e, current ?? Activator.CreateInstance(t, true));
                default:
                    return current;
            }
        }

        static object Default(Type t) => t.IsValueType ? Activator.CreateInstance(t) : t == typeof(string) ? "" : null;
    }
}
