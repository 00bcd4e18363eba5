using System;
using System.Collections.Generic;

/// <summary>
/// The player's progress as kept in the cloud ("UserData/Upload" and "UserData/Download"). The
/// server reads GarageCars to give online opponents their car.
/// </summary>
[Serializable]
public class CloudUserData
{
    public int experience;
    public int respect;
    public int money;
    public int gold;
    public int carsCount;
    public DateTime lastSync;
    public string gameVersion;
    public List<CarData> GarageCars = new List<CarData>();

    public int danceCount;
    public int hoppingWinsCount;
    public int hoppingLoseCount;
    public int playDaysCount;
    public float fullDanceTime;
    public float totalTimeInGame;

    /// <summary>
    /// Ids of the cars and locations the player has unlocked.
    /// </summary>
    public List<string> openedCars = new List<string>();
    public List<string> openedLocations = new List<string>();
}
