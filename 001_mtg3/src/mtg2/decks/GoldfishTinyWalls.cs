/*
 * A 40-card deck of 23 non-flying 1/1 defender creatures with g 1, plus 17 Forests.
 */
using mtg2.cards;

namespace mtg2.decks
{
	public class GoldfishTinyWalls:Deck
	{
		
		public GoldfishTinyWalls()
		{
			ManaShard cc = new ManaShard(0,0,0,0,0,0,0,0,0);
			cc.g = 1;
			
			for(int i=1; i<=23; i++){
				cards.Add(new Creature("Wall", cc, 1, 1, false, true));
			}
			
			for(int i=1; i<=17; i++){
				cards.Add(new Forest());
			}
		}
	}
}
