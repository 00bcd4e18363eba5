/// <summary>
/// Marker of the classes that ManagerLocator serves.
/// </summary>
public interface IManager
{
}
