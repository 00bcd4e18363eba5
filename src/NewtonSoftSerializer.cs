/*
 * Converts objects to and from JSON with one shared settings object. It has a contract resolver
 * that limits UnityEngine structs to their public fields, a converter for ObscuredInt and
 * ObscuredFloat, and it skips reference loops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

/// <summary>
/// JSON through Newtonsoft.Json. Engine values (Vector3, Color ...) are written as their fields and
/// obscured numbers as the plain number.
/// </summary>
public class NewtonSoftSerializer : ISerializer
{
    /// <summary>
    /// With Ignore, an object that is met again inside itself while being written is skipped
    /// instead of throwing.
    /// </summary>
    private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
    {
        ContractResolver = new UnityContractResolver(),
        Converters = { new ObscuredConverter() },
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
    };

    public string Serialize(object data)
    {
        return JsonConvert.SerializeObject(data, _settings);
    }

    public T Deserialize<T>(string data)
    {
        return JsonConvert.DeserializeObject<T>(data, _settings);
    }

    private class UnityContractResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            // Only public instance fields are written, so a Vector3 becomes x, y and z, and
            // computed properties such as Vector3.normalized, itself a Vector3, are left out.
            if (objectType.IsValueType && objectType.Namespace == "UnityEngine")
            {
                return objectType.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>().ToList();
            }
            return base.GetSerializableMembers(objectType);
        }
    }

    private class ObscuredConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ObscuredInt) || objectType == typeof(ObscuredFloat);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is ObscuredInt)
            {
                writer.WriteValue((int)(ObscuredInt)value);
            }
            else
            {
                writer.WriteValue((float)(ObscuredFloat)value);
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var number = Convert.ToDouble(reader.Value ?? 0);
            if (objectType == typeof(ObscuredInt))
            {
                return (ObscuredInt)(int)number;
            }
            return (ObscuredFloat)(float)number;
        }
    }
}
