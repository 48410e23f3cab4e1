/*
 * Builds a 40-card deck from 23 random draws from allCards plus 17 Forests, and can mark each
 * drawn card as a defender.
 */
using System;
using System.Collections.Generic;
using mtg2.cards;

namespace mtg2.decks
{
	public class RandomCreatures:Deck
	{
		public RandomCreatures(List<Card> allCards, bool wallTest)
		{

			
			
			Mana cc = new Mana();
			Random ran = new Random();
			
			
			int size = allCards.Count;
			
			cc.g = 1;
			
			//choose a deck
			int randomCardPos = 0;
			for(int i=1; i <= 23; i++){
				
				//find a creature
				for(int j=0; j < 20; j++){
					randomCardPos = ran.Next(size);
					if(allCards[randomCardPos].isCreature){
						break;
					}
				}
				
				Card aCard = allCards[randomCardPos].deepCopy();
				
				if(wallTest){
					// Set on the deepCopy() result, not on the allCards entry.
					aCard.isDefender = true;
				}
				
				cards.Add(aCard);
			}
			for(int i=1; i <= 17; i++){
				cards.Add(new Forest());
			}
			
		}
		

	}
}
