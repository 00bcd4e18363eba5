using System;

/// <summary>
/// A bot rival: its id, the localization key of its name and its car.
/// </summary>
[Serializable]
public class BotCustomParams
{
    public string id;
    public string Name;
    public CarData carData;
}
