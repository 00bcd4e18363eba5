using System;
using UI;

/// <summary>
/// An online opponent from the server: another player's car and last hopping record.
/// </summary>
[Serializable]
public class OpponentHoppingData
{
    public string Username;
    public string fbid;
    public CarData GarageCarData;
    public LastHoppingData lastHoppingData = new LastHoppingData();
}
