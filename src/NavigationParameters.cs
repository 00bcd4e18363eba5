/// <summary>
/// Keys of the navigation parameters read by GameSceneController.
/// </summary>
public static class NavigationParameters
{
    public const string GAME_TYPE = "GAME_TYPE";
    public const string IS_ONLINE = "IS_ONLINE";
}
