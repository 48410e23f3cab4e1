/// <summary>
/// How CardLibrary matches a card's colours against the requested ones (CardLibrary.ColorMatches).
/// </summary>
public enum FilterMode { AtleastOne, All, Exact, Only }
