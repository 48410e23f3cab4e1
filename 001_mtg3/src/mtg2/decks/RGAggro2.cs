/*
 * A 38-card red deck: six RedDamage cards (1, 1, 2, 5, 6, 8), fourteen hasty 1/1 Goblins costing r
 * 1, ten 2/1 Bloodsters costing generic 1 plus r 1, and eight Mountains.
 */
using mtg2.cards;

namespace mtg2.decks
{
	public class RGAggro2:Deck
	{
		
		public RGAggro2()
		{
			
			Mana redAttack = new Mana(1,0,0,0,0,0,0);
			cards.Add(new RedDamage(1));
			cards.Add(new RedDamage(1));
			cards.Add(new RedDamage(2));
			cards.Add(new RedDamage(5));
			cards.Add(new RedDamage(6));
			cards.Add(new RedDamage(8));
			

			
			int pow = 1;
			int tough=1;
			
			ManaShard cost = new ManaShard(0,0,0,0,0,0,0,0,0);
			pow = 1;
			tough=1;
			cost.reset();
			cost.r = 1;
			// The Goblins come in groups of 4, 4, 4 and 2.
			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));
			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));
			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));
			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));

			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));
			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));
			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));
			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));

			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));
			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));
			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));
			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));

			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));
			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));
			
			
			
			
			pow = 2;
			tough=1;
			cost.reset();
			cost.generic=1;
			cost.r = 1;
			// Each Bloodster stores copyMe() of cost as it stands, with generic 1 and r 1.
			cards.Add(new Creature("Bloodster",cost,pow,tough));
			cards.Add(new Creature("Bloodster",cost,pow,tough));
			cards.Add(new Creature("Bloodster",cost,pow,tough));
			cards.Add(new Creature("Bloodster",cost,pow,tough));
			
			
			// Sets the same 2/1 stats and the same cost again, so the six Bloodsters below match
			// the first four.
			pow = 2;
			tough=1;
			cost.reset();
			cost.generic=1;
			cost.r = 1;
			cards.Add(new Creature("Bloodster",cost,pow,tough));
			cards.Add(new Creature("Bloodster",cost,pow,tough));
			cards.Add(new Creature("Bloodster",cost,pow,tough));
			cards.Add(new Creature("Bloodster",cost,pow,tough));
			
			cards.Add(new Creature("Bloodster",cost,pow,tough));
			cards.Add(new Creature("Bloodster",cost,pow,tough));

			for(int i=1; i<=8; i++){
				cards.Add(new Mountain());
			}
			// The bound is 0, so this loop adds no Forests.
			for(int i=1; i<=0; i++){
				cards.Add(new Forest());
			}

			
		}
		
	}
}
