/// <summary>
/// Serializes through one shared instance of the serializer type.
/// </summary>
public static class SerializeFactory<TSerializer> where TSerializer : ISerializer, new()
{
    private static readonly TSerializer _serializer = new TSerializer();

    public static string Serialize(object data)
    {
        return _serializer.Serialize(data);
    }

    public static T Deserialize<T>(string data)
    {
        return _serializer.Deserialize<T>(data);
    }
}
