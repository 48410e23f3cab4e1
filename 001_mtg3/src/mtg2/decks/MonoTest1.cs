/*
 * Fills the deck with 40 minus lands identical non-defender creatures, then adds that many
 * Forests.
 */
using mtg2.cards;

namespace mtg2.decks
{
	public class MonoTest1:Deck
	{
		
		public MonoTest1(string name, int pow, int tough, int cc, bool flyer, int lands)
		{
			ManaShard ncost = new ManaShard(0,0,0,0,0,0,0,0,0);
			ncost.g = 1;
			// A cc of 3 gives generic 2. A cc of 0 gives -1, which is raised to 0 below.
			ncost.generic = (short)(cc -1);
			if(ncost.generic < 0){
				ncost.generic = 0;
			}
			
			numberLands = lands;
			numberCreatures = 40 - numberLands;
			
			for(int i=1; i<=numberCreatures; i++){
				cards.Add(new Creature(name,ncost, pow, tough, flyer, false));
			}
			

			for(int i=1; i<=numberLands; i++){
				cards.Add(new Forest());
			}
		}
		
	}
}
