/*
 * A 40-card deck made only of Forests.
 */
using mtg2.cards;

namespace mtg2.decks
{
	public class GoldfishLand:Deck
	{
		
		public GoldfishLand()
		{
			for(int i=1; i<=40; i++){
				cards.Add(new Forest());
			}
		}
	}
}
