/*
 * A 40-card deck of 12 flying defender 1/2 creatures with g 2, then 12 more at 1/4 with g 4, then
 * 16 Forests.
 */
using mtg2.cards;

namespace mtg2.decks
{
	public class GoldfishBigWalls:Deck
	{
		
		public GoldfishBigWalls()
		{
			ManaShard cc = new ManaShard(0,0,0,0,0,0,0,0,0);
			cc.g = 2;
			
			for(int i=1; i<=12; i++){
				cards.Add(new Creature("Flying Wall", cc, 1, 2, true, true));
			}
			
			// The first twelve creatures have already stored copyMe() of cc.
			cc.g = 4;
			
			for(int i=1; i<=12; i++){
				cards.Add(new Creature("Flying Wall", cc, 1, 4, true, true));
			}
			
			
			for(int i=1; i<=16; i++){
				cards.Add(new Forest());
			}
			

		}
		
	}
}
