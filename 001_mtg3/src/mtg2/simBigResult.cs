using System;
using System.Collections.Generic;
using mtg2.stats;

namespace mtg2
{
	
	public class simBigResult
	{
		public Game4Shard g;
		public List<BattleStat> battles = new List<BattleStat>();

		public int myTTKill = 0;
		public int maxTTK = -2000;
		public List<Card> bestTurnsToKill_Attack = null;
		public int maskTurnsToKill_Attack = 0;
		public List<Card> bestTurnsToKill_Block = null;
		public int maskTurnsToKill_Block = 0;

		public int maxCardAdv = - 2000;
		public List<Card> bestCardAdvantage_Attack = null;
		public int maskCardAdvantage_Attack = 0;
		public List<Card> bestCardAdvantage_Block = null;
		public int maskCardAdvantage_Block = 0;

		public int maxManaAdv = -2000;
		public List<Card> bestManaAdvantage_Attack = null;
		public int maskManaAdvantage_Attack = 0;
		public List<Card> bestManaAdvantage_Block = null;
		public int maskManaAdvantage_Block = 0;

		public int maxBigAdv = -2000;
		public List<Card> bestBigAdvantage_Attack = null;
		public int maskBigAdvantage_Attack = 0;
		public List<Card> bestBigAdvantage_Block = null;
		public int maskBigAdvantage_Block = 0;

		public  simBigResult(Game4Shard gameIn)
		{
			g = gameIn;
			g.isSim = true;
			foreach (Card c in g.active.board.cards)
			{
				c.saveState();
			}
			foreach (Card c in g.opponent.board.cards)
			{
				c.saveState();
			}
		}

		public virtual void runSim()
		{
			g.isSim = true;
			List<Card> possAttackers = new List<Card>();
			foreach (Card c in g.active.board.cards)
			{
				Card c2 = c;
				if (c2.checkCanAttack())
				{
					possAttackers.Add(c2);
				}
			}
			int count = possAttackers.Count;
			//21 attackers = 2MILLION! Eeek.
			if (count > 6)
			{
				count = 6; //THAT's MORE LIKE IT:  64 choices
			}
			int front = (int)Math.Pow(2, count);
			List<Card> possBlockers = new List<Card>();
			foreach (Card c in g.opponent.board.cards)
			{
				Card c2 = c;
				if (c2.checkCanBlock())
				{
					possBlockers.Add(c2);
				}
			}
			for (int mask = 0; mask < front; mask++)
			{
				int tmaskB = 1;
				foreach (Card c in possAttackers)
				{
					if ((tmaskB & mask) >= 1) //mask=0 correlates to no attack!
					{
						c.permAttack = true;
						c.triggerAttack();
					}
					else
					{
						c.permAttack = false;
					}
					tmaskB <<= 1;
				}
				
				Player.declareBlockers2(g.active,g.opponent);
				//combat damage sim function
				BattleStat dmgToPlayerHolder = permutate();
				
				//store the permutation; on ties the last one wins
				battles.Add(dmgToPlayerHolder);
				updateBest(dmgToPlayerHolder, possAttackers, mask);
				//restore all cards from their saved state
				restoreCards();
				
			}
		}
		public virtual void updateBest(BattleStat battle, List<Card> attackers, int perm)
		{
			g.isSim = true;
			if (battle.BigResult >= maxBigAdv)
			{
				maxBigAdv = battle.BigResult;
				bestBigAdvantage_Attack = attackers;
				maskBigAdvantage_Attack = perm;
			}
			if (battle.CardAdvantage >= maxCardAdv)
			{
				maxCardAdv = battle.CardAdvantage;
				bestCardAdvantage_Attack = attackers;
				maskCardAdvantage_Attack = perm;
			}
			if (battle.ManaAdvantage >= maxManaAdv)
			{
				maxManaAdv = battle.ManaAdvantage;
				bestManaAdvantage_Attack = attackers;
				maskManaAdvantage_Attack = perm;
			}
			if (battle.TurnAdvantage >= maxTTK)
			{
				maxTTK = battle.TurnAdvantage;
				myTTKill = battle.MyTurnsToKill;
				bestTurnsToKill_Attack = attackers;
				maskTurnsToKill_Attack = perm;
			}
		}

		
		public virtual BattleStat permutate()
		{
			g.isSim = true;
			// take a combat permutation, dump result into BattleStat
			BattleStat battle = new BattleStat();
			battle.myLife = g.active.LifeTotal;
			battle.oppLife = g.opponent.LifeTotal;

			//combat damage simulations
			g.calculateCombatDamage();

			int dmgToPlayer = g.calculateDamageToPlayer();
			battle.oppLife -= dmgToPlayer;
			if (battle.oppLife < 1)
			{
				battle.gameWon = true;
			}

			CardDiedStat myCDS = g.triggerEndOfDamageStep(g.active, true);
			CardDiedStat oppCDS = g.triggerEndOfDamageStep(g.opponent, true);

			battle.myCardsLost = myCDS.cardsLost;
			battle.oppCardLost = oppCDS.cardsLost;
			battle.myManaLost = myCDS.manaSpent;
			battle.oppManaLost = oppCDS.manaSpent;
			battle.myDamageDealt = dmgToPlayer;

			int cb = 0;
			foreach (Card c in g.active.board.cards)
			{
				Card c2 = c;
				if ((c2.isCreature && !c2.checkDidThisDie() && !c2.isDefender))
				{
					 cb += c2.Power;
				}
			}
			int ob = 0;
			foreach (Card c in g.opponent.board.cards)
			{
				Card c2 = c;
				if ((c2.isCreature && !c2.checkDidThisDie() && !c2.isDefender))
				{
					 ob += c2.Power;
				}
			}
			battle.oppCrackback = ob;
			battle.myCrackback = cb;
			return battle;
		
		}
		public virtual void restoreCards()
		{
			foreach (Card c in g.active.board.cards)
			{
				c.restoreState();
			}
			foreach (Card c in g.opponent.board.cards)
			{
				c.restoreState();
			}
		}
	}
}
