// Stand-in for the Unity engine's JsonUtility, on System.Text.Json: public and [SerializeField] fields;
// a [Serializable] class, a string or an array field is never null after reading, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        [ThreadStatic] static int depth;
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        /// <summary>
        /// In this stub an empty string makes JsonDocument.Parse throw and bad JSON throws a
        /// JsonException, unlike Unity, which returns null for a null or empty string and throws an
        /// ArgumentException for JSON it cannot parse.
        /// </summary>
        public static object FromJson(string json, Type type)
        {
            using (var doc = JsonDocument.Parse(json))
            {
                // In this stub a MonoBehaviour or ScriptableObject type is created like any other,
                // unlike Unity, which throws an ArgumentException and requires FromJsonOverwrite
                // for those types.
                object obj = Activator.CreateInstance(type, true);
                Fill(obj, doc.RootElement);
                return obj;
            }
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (var doc = JsonDocument.Parse(json)) Fill(objectToOverwrite, doc.RootElement);
        }

        /// <summary>What the engine's serializer does to a script it loads: a null array, list, string or
        /// [Serializable] class field gets an empty value.</summary>
        internal static void FillNulls(object obj)
        {
            foreach (var f in Fields(obj.GetType())) if (f.GetValue(obj) == null) f.SetValue(obj, Empty(f.FieldType));
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var stack = new Stack<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType) stack.Push(t);
            foreach (var t in stack)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Supported(f.FieldType))
                        yield return f;
        }

        static bool Supported(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Supported(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Supported(t.GetGenericArguments()[0]);
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && (t.IsValueType || t.GetConstructor(Type.EmptyTypes) != null);
        }

        static void Fill(object obj, JsonElement e)
        {
            foreach (var f in Fields(obj.GetType()))
            {
                JsonElement v = default(JsonElement);
                if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty(f.Name, out v)) f.SetValue(obj, Read(v, f.FieldType, f.GetValue(obj)));
                else if (f.GetValue(obj) == null) f.SetValue(obj, Empty(f.FieldType));
            }
        }

        static object Empty(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsValueType) return Activator.CreateInstance(t);
            var o = Activator.CreateInstance(t);
            // The engine's serializer stops nesting empty instances at ten levels.
            if (!(o is IList) && ++depth <= 10) Fill(o, default(JsonElement));
            depth--;
            return o;
        }

        static object Read(JsonElement v, Type t, object current)
        {
            if (v.ValueKind == JsonValueKind.Null) return Empty(t);
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (t.IsEnum)
            {
                if (v.ValueKind == JsonValueKind.String) return Enum.Parse(t, v.GetString(), true);
                return Enum.ToObject(t, (long)v.GetDouble());
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble();
                if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) return Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
                return Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                if (v.ValueKind == JsonValueKind.Array) foreach (var item in v.EnumerateArray()) list.Add(Read(item, et, null));
                if (!t.IsArray) return list;
                var arr = Array.CreateInstance(et, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            object obj = current ?? Activator.CreateInstance(t);
            Fill(obj, v);
            return obj;
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }
        /// <summary>
        /// In this stub a null object throws at GetType, unlike Unity, which returns an empty
        /// string. Pretty printing here uses the two-space indent of System.Text.Json, while Unity
        /// indents by four spaces.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            var sb = new StringBuilder();
            Write(sb, obj, obj.GetType());
            return prettyPrint ? JsonSerializer.Serialize(JsonDocument.Parse(sb.ToString()).RootElement, new JsonSerializerOptions { WriteIndented = true }) : sb.ToString();
        }

        static void Write(StringBuilder sb, object value, Type t)
        {
            if (value == null) value = Empty(t);
            if (t == typeof(string)) sb.Append(JsonSerializer.Serialize((string)value));
            else if (t == typeof(bool)) sb.Append((bool)value ? "true" : "false");
            else if (t.IsEnum) sb.Append(Convert.ToInt64(value));
            else if (t.IsPrimitive || t == typeof(decimal)) sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            else if (value is IList list)
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                sb.Append('[');
                for (int i = 0; i < list.Count; i++) { if (i > 0) sb.Append(','); Write(sb, list[i], et); }
                sb.Append(']');
            }
            else
            {
                sb.Append('{');
                bool first = true;
                foreach (var f in Fields(value.GetType()))
                {
                    if (!first) sb.Append(',');
                    first = false;
                    sb.Append(JsonSerializer.Serialize(f.Name)).Append(':');
                    Write(sb, f.GetValue(value), f.FieldType);
                }
                sb.Append('}');
            }
        }
    }
}
