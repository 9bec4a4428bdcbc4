// Stand-in for JsonFx (JsonFx.Serialization): reading hands on to System.Text.Json and gives
// objects as Dictionary<string, object>, arrays as object[], whole numbers as int (long when too
// big), other numbers as double; writing covers dictionaries, lists, arrays, public fields and
// properties, and null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace JsonFx.Serialization
{
    public static class JsonReader
    {
        public static object Deserialize(string text)
        {
            using (var doc = JsonDocument.Parse(text)) return Convert(doc.RootElement);
        }

        /// <summary>
        /// This stub only casts the parsed tree, so T must be Dictionary&lt;string, object&gt;,
        /// object[] or a plain value; JsonFx itself builds typed objects from the JSON, which here
        /// throws InvalidCastException instead.
        /// </summary>
        public static T Deserialize<T>(string text) => (T)Deserialize(text);

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToArray();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    if (e.TryGetInt32(out int i)) return i;
                    if (e.TryGetInt64(out long l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }

    public static class JsonWriter
    {
        public static string Serialize(object value)
        {
            var sb = new StringBuilder();
            Write(value, sb);
            return sb.ToString();
        }

        static void Write(object v, StringBuilder sb)
        {
            switch (v)
            {
                case null: sb.Append("null"); return;
                case string s: sb.Append(JsonSerializer.Serialize(s)); return;
                case bool b: sb.Append(b ? "true" : "false"); return;
                case Enum en: sb.Append(System.Convert.ToInt64(en)); return;
                case float f: sb.Append(f.ToString("R", CultureInfo.InvariantCulture)); return;
                case double d: sb.Append(d.ToString("R", CultureInfo.InvariantCulture)); return;
                case IFormattable n when v.GetType().IsPrimitive || v is decimal: sb.Append(n.ToString(null, CultureInfo.InvariantCulture)); return;
                case IDictionary dict:
                    sb.Append('{');
                    bool first = true;
                    foreach (DictionaryEntry pair in dict)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        sb.Append(JsonSerializer.Serialize(System.Convert.ToString(pair.Key, CultureInfo.InvariantCulture))).Append(':');
                        Write(pair.Value, sb);
                    }
                    sb.Append('}');
                    return;
                case IEnumerable list:
                    sb.Append('[');
                    bool firstItem = true;
                    foreach (var item in list)
                    {
                        if (!firstItem) sb.Append(',');
                        firstItem = false;
                        Write(item, sb);
                    }
                    sb.Append(']');
                    return;
            }
            sb.Append('{');
            bool firstMember = true;
            void Member(string name, object value)
            {
                if (!firstMember) sb.Append(',');
                firstMember = false;
                sb.Append(JsonSerializer.Serialize(name)).Append(':');
                Write(value, sb);
            }
            foreach (var f in v.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) Member(f.Name, f.GetValue(v));
            foreach (var p in v.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
                Member(p.Name, p.GetValue(v));
            sb.Append('}');
        }
    }
}
