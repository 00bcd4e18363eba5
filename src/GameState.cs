/// <summary>
/// What the player is doing; GameManager keeps the current and the previous one.
/// </summary>
public enum GameState
{
    NONE,
}

/// <summary>
/// The kind of match the player is in.
/// </summary>
public class BaseGameType
{
}
