/*
 * Renames the deck, moves at most one card (the first the sideboard enumerates) into the main
 * deck, and returns the same deck object.
 */
namespace GameEngineMTG
{
	public class ManaTune
	{
		private Deck theDeck;

		public ManaTune(Deck d)
		{
			this.theDeck = d;
		}
		public Deck startAlgorithm()
		{
			theDeck.deckName = "Algorithm was here";
			if (theDeck.sideboard.Count > 0)
			{
				foreach (var c in theDeck.sideboard.Values)
				{
					theDeck.moveCardFromSideboardToDeck(c.card);
					break;
				}
			}
			return theDeck;
		}
	}
}
