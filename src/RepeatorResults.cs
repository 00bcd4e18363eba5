/*
 * Holds the result of one round, set once by the constructor: the correct moves as an ObscuredInt,
 * plus the waves completed and the play time.
 */
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The outcome of a repeat-the-moves game.
/// </summary>
public class RepeatorResults
{
    public ObscuredInt correctMoves;
    public int completedWaves;
    public float playTime;

    public RepeatorResults(ObscuredInt correctMoves, int completedWaves, float playTime)
    {
        this.correctMoves = correctMoves;
        this.completedWaves = completedWaves;
        this.playTime = playTime;
    }
}
