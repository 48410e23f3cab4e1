/*
 * Builds a deck from deep copies of each creature in the given list, optionally marking every copy
 * as a defender.
 */
using System.Collections.Generic;

namespace mtg2.decks
{
	public class AllSetCreatures:Deck
	{
		public AllSetCreatures(List<Card> allCards, bool wallTest)
		{
			for (int s = allCards.Count, i = 0; i < s; i++)
			{
				if (allCards[i].isCreature)
				{
					Card c = allCards[i].deepCopy();
					if (wallTest)
					{
						c.isDefender = true;
					}
					cards.Add(c);
				}
			}
		}
	}
}
