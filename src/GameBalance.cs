using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Reward rates of the events, from the data file "GameBalanceV3" and the server.
/// </summary>
[Serializable]
public class GameBalance
{
    public ObscuredInt expForHopping;
    public ObscuredInt expForHundredScore;
    public ObscuredInt expForPlayMinutes;
    public ObscuredInt expForDanceRepeatMove;
    public ObscuredInt moneyForHundredScore;
    public ObscuredInt moneyForPlayMinutes;
    public ObscuredInt moneyForDanceRepeatMove;
    public ObscuredInt goldForMinutes;
    public ObscuredInt goldWinCount;
}
