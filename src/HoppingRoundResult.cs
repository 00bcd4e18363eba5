/// <summary>
/// Holds one numbered round's player and opponent scores. Because the win test uses &gt;=, a tie
/// makes both IsPlayerWin and IsDeadHeat return true.
/// </summary>
public class HoppingRoundResult
{
    public HoppingRoundResult(int roundNumber, int playerResult, int opponentResult)
    {
        this.roundNumber = roundNumber;
        this.playerResult = playerResult;
        this.opponentResult = opponentResult;
    }
    public int roundNumber;
    public int playerResult;
    public int opponentResult;

    public bool IsPlayerWin()
    {
        return (playerResult >= opponentResult);
    }

    public bool IsDeadHeat()
    {
        return (playerResult == opponentResult);
    }
}
