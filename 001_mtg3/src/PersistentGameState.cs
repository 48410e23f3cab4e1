/// <summary>
/// Holds launch and game counts, top score and six purchase flags.
/// </summary>
public class PersistentGameState
{
    public int launchCount;
    public int gamesPlayed;
    public int topScore;
    public bool[] boughtItems = new bool[6];
}
