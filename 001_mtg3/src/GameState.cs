/*
 * Declares the three states a game can be in: started, aborted and completed.
 */
using Newtonsoft.Json;

public enum GameState
{
    STARTED,
    ABORTED,
    COMPLETED
}
