using System;

/// <summary>
/// The time-limited offer of one car, from the data file "Exclusive3" and the server. An empty
/// carID means there is no offer.
/// </summary>
[Serializable]
public class ExclusiveData
{
    public string carID;
    public int goldCost;
    public int moneyCost;
    public bool christmas;
    public DateTime endDate;
}
