/// <summary>
/// Typed key-value storage of the player's data.
/// </summary>
public interface ISettingsManager
{
    void Set<T>(string key, T value);
    T Get<T>(string key);
    T Get<T>(string key, T defaultValue);
    bool HasKey(string key);
    void Clear();
}
