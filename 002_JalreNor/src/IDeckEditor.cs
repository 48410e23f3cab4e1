using UnityEngine;

/// <summary>
/// The screen that a card row's buttons edit: the deck builder (DeckBox decks) or the GamePlay deck
/// screen (GameData decks). Each hands its own object to the rows it creates.
/// </summary>
public interface IDeckEditor
{
	void addToDeck(GameObject cardGO, bool addToDeck = true, bool addToSideboard = false);
	void removeFromDeck(GameObject cardGO, bool removeFromSideboard = false);
}
