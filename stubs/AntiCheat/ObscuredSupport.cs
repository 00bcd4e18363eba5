// Stand-in for CodeStage.AntiCheat.ObscuredTypes (Anti-Cheat Toolkit): random crypto keys, and Json.NET reading/writing obscured values as plain numbers.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal static class ObscuredKeys
    {
        static readonly Random random = new Random();

        internal static int NextInt()
        {
            lock (random) return random.Next(int.MinValue, int.MaxValue);
        }
    }

    /// <summary>Like the toolkit's Json.NET converter: an obscured value is written and read as its plain number.</summary>
    public sealed class ObscuredJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            var t = Nullable.GetUnderlyingType(objectType) ?? objectType;
            return t == typeof(ObscuredInt) || t == typeof(ObscuredFloat);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is ObscuredInt) writer.WriteValue((int)(ObscuredInt)value);
            else if (value is ObscuredFloat) writer.WriteValue((float)(ObscuredFloat)value);
            else writer.WriteNull();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var t = Nullable.GetUnderlyingType(objectType) ?? objectType;
            if (reader.TokenType == JsonToken.Null) return t == objectType ? Activator.CreateInstance(t) : null;
            var number = Convert.ToDouble(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
            if (t == typeof(ObscuredInt)) return (ObscuredInt)(int)number;
            return (ObscuredFloat)(float)number;
        }
    }
}
