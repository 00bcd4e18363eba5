/// <summary>
/// Text serializer used through SerializeFactory.
/// </summary>
public interface ISerializer
{
    string Serialize(object data);
    T Deserialize<T>(string data);
}
