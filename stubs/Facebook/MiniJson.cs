// Stand-in for Facebook.MiniJSON (Facebook SDK for Unity): JSON text to and from plain objects, parsed by Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
    /// <summary>
    /// Deserialize reads the text with Json.NET into a token tree and ToPlain turns that tree into
    /// the plain types MiniJSON gives. Serialize goes the other way through ToToken.
    /// </summary>
    public static class Json
    {
        /// <summary>
        /// Gives Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long, double, bool or null;
        /// null also for text that is not JSON, as MiniJSON does.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    var token = JToken.ReadFrom(reader);
                    // Text after the first value gives null here, while MiniJSON reads one value
                    // and ignores whatever follows it.
                    if (reader.Read()) return null; // trailing content
                    return ToPlain(token);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>Writes dictionaries, lists, strings, numbers, bools and null; any other value as its ToString text.</summary>
        public static string Serialize(object obj)
        {
            return ToToken(obj).ToString(Formatting.None);
        }

        static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in (JObject)token) dict[p.Key] = ToPlain(p.Value);
                    return dict;
                case JTokenType.Array:
                    var list = new List<object>();
                    foreach (var item in (JArray)token) list.Add(ToPlain(item));
                    return list;
                case JTokenType.Integer:
                    var v = ((JValue)token).Value;
                    if (v is long) return v;
                    return (double)(BigInteger)v; // beyond long
                case JTokenType.Float:
                    return Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture);
                case JTokenType.Boolean:
                    return (bool)token;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture);
            }
        }

        static JToken ToToken(object value)
        {
            if (value == null) return JValue.CreateNull();
            if (value is string || value is bool) return new JValue(value);
            if (value is char) return new JValue(value.ToString());
            if (value is float) return new JValue((double)(float)value);
            if (value is double || value is decimal) return new JValue(value);
            if (value is ulong) return new JValue((ulong)value);
            if (value is sbyte || value is byte || value is short || value is ushort || value is int
                || value is uint || value is long)
                return new JValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            var dict = value as IDictionary;
            if (dict != null)
            {
                var obj = new JObject();
                foreach (DictionaryEntry e in dict) obj[Convert.ToString(e.Key, CultureInfo.InvariantCulture)] = ToToken(e.Value);
                return obj;
            }
            var list = value as IEnumerable;
            if (list != null)
            {
                var arr = new JArray();
                foreach (var item in list) arr.Add(ToToken(item));
                return arr;
            }
            return new JValue(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
