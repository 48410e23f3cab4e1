/*
 * A fixed 40-card deck: six RedDamage cards (1, 1, 2, 5, 6, 8), four 1/1 Elves, four 2/2 Bears,
 * two 3/3 Trees, four hasty 1/1 Goblins, four 2/1 Bloodsters, twelve Mountains and four Forests.
 * One cost object serves every creature group.
 */
using mtg2.cards;

namespace mtg2.decks
{
	public class RGAggro:Deck
	{

		public RGAggro()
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
			cost.g = 1;
			// Elves cost g 1. Later groups add generic 1 or 2, or use r instead of g.
			cards.Add(new Creature("Elf",cost,pow,tough));
			cards.Add(new Creature("Elf",cost,pow,tough));
			cards.Add(new Creature("Elf",cost,pow,tough));
			cards.Add(new Creature("Elf",cost,pow,tough));
			pow = 2;
			tough=2;
			// reset() runs before each new group sets its fields. Each creature already built
			// holds its own copyMe() of cost.
			cost.reset();
			cost.generic = 1;
			cost.g = 1;
			cards.Add(new Creature("Bear",cost,pow,tough));
			cards.Add(new Creature("Bear",cost,pow,tough));
			cards.Add(new Creature("Bear",cost,pow,tough));
			cards.Add(new Creature("Bear",cost,pow,tough));
			pow = 3;
			tough=3;
			cost.reset();
			cost.generic = 2;
			cost.g = 1;
			cards.Add(new Creature("Tree",cost,pow,tough));
			cards.Add(new Creature("Tree",cost,pow,tough));
			
			
			pow = 1;
			tough=1;
			cost.reset();
			cost.r = 1;
			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));
			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));
			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));
			cards.Add(new Creature_Haste("Goblin",cost,pow,tough));

			pow = 2;
			tough=1;
			cost.reset();
			cost.generic=1;
			cost.r = 1;
			cards.Add(new Creature("Bloodster",cost,pow,tough));
			cards.Add(new Creature("Bloodster",cost,pow,tough));
			cards.Add(new Creature("Bloodster",cost,pow,tough));
			cards.Add(new Creature("Bloodster",cost,pow,tough));
			
			for(int i=1; i<=12; i++){
				cards.Add(new Mountain());
			}
			for(int i=1; i<=4; i++){
				cards.Add(new Forest());
			}

			
			
		}
		
	}
}
