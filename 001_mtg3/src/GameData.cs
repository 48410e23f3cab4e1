using System;
using System.Collections.Generic;
using GameEngineMTG;

public class GameData : BaseGameData
{
    public Dictionary<String, Deck> deckList = new Dictionary<String, Deck>();
    /// <summary>
    /// Not serialized, so after loading it is empty until set again.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public String currentDeckId = "";

    public DateTime subscriptionExpiryDate;
    public DateTime subscriptionStartDate;

    /// <summary>
    /// The game being played: not saved (an abstract type that JSON cannot read back).
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public SomeGame currentGame = null;
    public ManaTune algorithmManaTune;

    public void loadGameData()
    {
        base.loadGameData();
    }

}
