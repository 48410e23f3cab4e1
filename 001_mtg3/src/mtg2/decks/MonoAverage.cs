/*
 * Builds a green deck from ratios. Creature slots left after lands and ramp spells are split into
 * one-, two- and three-drops plus bombs. These are walls in goldfish mode and ordinary creatures
 * otherwise, followed by RampSorcery cards and Forests.
 */
using System;
using mtg2.cards;

namespace mtg2.decks
{
	public class MonoAverage:Deck
	{
		internal int oneCC;
		internal int twoCC;
		internal int threeCC;
		internal int numBombs;
		public MonoAverage(bool isGoldfish, int oneRatio, int twoRatio,
		                   int bombcc, int bombs,
		                   int lands, int numRampSpells)
		{
			ManaShard cc = new ManaShard(0,0,0,0,0,0,0,0,0);
			numberCreatures = 40 - lands - numRampSpells;
			numberLands = lands;
			// When bombs exceed the creature slots, bombs are set to zero rather than capped.
			if(bombs > numberCreatures){
				bombs = 0;
			}
			numBombs = bombs;
			
			
			

			if(oneRatio == 0){
				oneCC = 0;
			}else{
				// Divides (slots - bombs) by oneRatio, and Math.Round rounds midpoints to even, so
				// 10 / 4 = 2.5 gives 2. A ratio of 0 gives no one-drops.
				oneCC = (int)Math.Round(
					((float)(numberCreatures - bombs) / oneRatio));
			}
			if(oneCC + bombs > numberCreatures){
				oneCC -= 1;
			}
			if(oneCC < 0){
				oneCC = 0;
			}
			
			if(twoRatio == 0){
				twoCC = 0;
			}else{
				twoCC = (int)Math.Round(
					((float)(numberCreatures - bombs) / twoRatio));
			}
			if(oneCC + twoCC > numberCreatures){
				twoCC -= 1 ;
			}
			if(twoCC < 0){
				twoCC = 0;
			}
			
			// Example: 17 lands, no ramp, 2 bombs and ratios 4 and 3 give 23 slots, 21/4 rounds to
			// 5, 21/3 is 7, and 9 remain here.
			threeCC = numberCreatures - bombs - oneCC - twoCC;
			if(threeCC < 0){
				threeCC = 0;
			}
	
			// Reset to the counts actually built. With ratios 1 and 1 in the example above, the
			// counts are 21, 20, 0 and 2, for a total of 43.
			numberCreatures= oneCC + twoCC + threeCC + bombs;
			
			
			//1 drops
			cc.g = 1;
			cc.generic = 0;
			for(int i=1; i<=oneCC; i++){
				if(isGoldfish){
					cards.Add(new Creature("tiny wall", cc, 1, 1, false, true));
				}else{
					cards.Add(new Creature("Elf", cc, 2, 2));
				}
			}
			
			//two drops
			cc.g = 1;
			cc.generic = 1;
			for(int i=1; i<=twoCC; i++){
				if(isGoldfish){
					cards.Add(new Creature("wall", cc, 2, 2, false, true));
				}else{
					cards.Add(new Creature("Bear", cc, 2, 2));
				}
			}
			
			//three drops
			cc.g = 1;
			cc.generic = 2;
			for(int i=1; i<=threeCC; i++){
				if(isGoldfish){
					cards.Add(new Creature("Big wall", cc, 3, 3, false, true));
				}else{
					cards.Add(new Creature("Tree", cc, 3, 3));
				}
			}
			
			//bomb drops
			cc.g = 1;
			// For example, bombcc 5 gives generic 4.
			cc.generic = (short)(bombcc-1);
			for(int i=1; i<=numBombs; i++){
				if(isGoldfish){
					cards.Add(new Creature("The WALL", cc, bombcc, bombcc, false, true));
				}else{
					cards.Add(new Creature("Bomb", cc, bombcc, bombcc, true, false));
				}
			}
			
			for(int i=1; i<= numRampSpells; i++){
				cards.Add(new RampSorcery(2, 4));
			}
			
			
			for(int i=1; i<=numberLands; i++){
				cards.Add(new Forest());
			}
			

			
		}
		
		public override string printCreatureLandRatio(){
			
			return this.oneCC + "/" + this.twoCC + "/" + this.threeCC + "/" + numBombs +  " Lands:: " + this.numberLands + "  ";
			
		}
		
	}
}
