/*
 * Uses the same random draw but with numberOfCreatures picks and no lands. A count of 0 or below
 * leaves the deck empty.
 */
using System;
using System.Collections.Generic;
using mtg2.cards;

namespace mtg2.decks
{
	public class RandomCreaturesNoLands:Deck
	{

		public RandomCreaturesNoLands(int numberOfCreatures, List<Card> allCards, bool wallTest)
		{
			Mana cc = new Mana();
			Random ran = new Random();
			
			
			int size = allCards.Count;
			
			cc.g = 1;
			
			//choose the cards for the deck
			int randomCardPos = 0;
			for(int i=1; i <= numberOfCreatures; i++){
				
				//find a creature
				for(int j=0; j < 20; j++){
					// With an empty allCards, Next(0) returns 0 and allCards[0] throws
					// ArgumentOutOfRangeException.
					randomCardPos = ran.Next(size);
					if(allCards[randomCardPos].isCreature){
						break;
					}
				}
				
				Card aCard = allCards[randomCardPos].deepCopy();
				
				if(wallTest){
					aCard.isDefender = true;
				}
				
				cards.Add(aCard);
			}
			
		}
		
	}
}
