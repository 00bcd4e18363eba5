/// <summary>
/// Moves between scenes and hands parameters to the next one.
/// </summary>
public interface INavigationManager
{
    NavigationRequest To(string scene);
    /// <summary>
    /// The parameter given to the last Go, or default(T) when it was not given.
    /// </summary>
    T GetParam<T>(string key);
}
