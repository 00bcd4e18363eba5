using System;

/// <summary>
/// Модель базы данных.
/// </summary>
[Serializable]
public class DbPlayerModel
{
    /// <summary>
    /// Field names are kept as they stand because serialisation maps them by name.
    /// </summary>
    public string FacebookID;
    public string Username;
    public string Email;
    public string FacebookToken;
    public string Nickname;
}
