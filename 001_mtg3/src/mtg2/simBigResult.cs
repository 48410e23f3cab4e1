/*
 * Searches combat outcomes for the active player by trying every subset of up to six attackers.
 * For each subset it declares attacks, lets blockers be declared, simulates damage into a
 * BattleStat, records it and updates the best subset under four measures. It then restores every
 * board card to the state saved in the constructor, so each trial starts from the same board.
 */
using System;
using System.Collections.Generic;
using mtg2.stats;

namespace mtg2
{
	
	public class simBigResult
	{
		public Game4Shard g;
		/// <summary>
		/// Holds one BattleStat per tried mask, in mask order.
		/// </summary>
		public List<BattleStat> battles = new List<BattleStat>();

		public int myTTKill = 0;
		/// <summary>
		/// Best scores start at -2000, so the first trial always replaces them.
		/// </summary>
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

		/// <summary>
		/// runSim relies on this saved state, since restoreCards returns every card to it after
		/// each trial.
		/// </summary>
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
				if (c.checkCanAttack())
				{
					possAttackers.Add(c);
				}
			}
			int count = possAttackers.Count;
			//21 attackers = 2MILLION! Eeek.
			if (count > 6)
			{
				count = 6; //THAT's MORE LIKE IT:  64 choices
			}
			int maskCount = (int)Math.Pow(2, count);
			List<Card> possBlockers = new List<Card>();
			foreach (Card c in g.opponent.board.cards)
			{
				if (c.checkCanBlock())
				{
					possBlockers.Add(c);
				}
			}
			// Bit k of the mask selects the k-th possible attacker: mask 5 (binary 101) sends the
			// first and third, and mask 0 is the no-attack baseline.
			for (int mask = 0; mask < maskCount; mask++)
			{
				int attackerBit = 1;
				foreach (Card c in possAttackers)
				{
					if ((attackerBit & mask) >= 1) //mask=0 correlates to no attack!
					{
						c.permAttack = true;
						c.triggerAttack();
					}
					else
					{
						c.permAttack = false;
					}
					attackerBit <<= 1;
				}
				
				Player.declareBlockers2(g.active,g.opponent);
				//combat damage sim function
				BattleStat battle = permutate();
				
				//store the permutation; on ties the last one wins
				battles.Add(battle);
				updateBest(battle, possAttackers, mask);
				//restore all cards from their saved state
				restoreCards();
				
			}
		}
		/// <summary>
		/// Uses &gt;=, so on ties the later mask wins; the attackers list is the same object every
		/// time, and only the stored mask tells which subset won.
		/// </summary>
		public virtual void updateBest(BattleStat battle, List<Card> attackers, int mask)
		{
			g.isSim = true;
			if (battle.BigResult >= maxBigAdv)
			{
				maxBigAdv = battle.BigResult;
				bestBigAdvantage_Attack = attackers;
				maskBigAdvantage_Attack = mask;
			}
			if (battle.CardAdvantage >= maxCardAdv)
			{
				maxCardAdv = battle.CardAdvantage;
				bestCardAdvantage_Attack = attackers;
				maskCardAdvantage_Attack = mask;
			}
			if (battle.ManaAdvantage >= maxManaAdv)
			{
				maxManaAdv = battle.ManaAdvantage;
				bestManaAdvantage_Attack = attackers;
				maskManaAdvantage_Attack = mask;
			}
			if (battle.TurnAdvantage >= maxTTK)
			{
				maxTTK = battle.TurnAdvantage;
				myTTKill = battle.MyTurnsToKill;
				bestTurnsToKill_Attack = attackers;
				maskTurnsToKill_Attack = mask;
			}
		}

		
		/// <summary>
		/// Works on copies of both life totals: damage to the opponent is subtracted from the copy,
		/// and gameWon is set at 0 or below.
		/// </summary>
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

			// End-of-damage triggers run before crackback is summed, so checkDidThisDie skips
			// creatures that died; crackback counts only the power of surviving non-defender
			// creatures.
			CardDiedStat myCDS = g.triggerEndOfDamageStep(g.active, true);
			CardDiedStat oppCDS = g.triggerEndOfDamageStep(g.opponent, true);

			battle.myCardsLost = myCDS.cardsLost;
			battle.oppCardLost = oppCDS.cardsLost;
			battle.myManaLost = myCDS.manaSpent;
			battle.oppManaLost = oppCDS.manaSpent;
			battle.myDamageDealt = dmgToPlayer;

			int myCrackback = 0;
			foreach (Card c in g.active.board.cards)
			{
				if ((c.isCreature && !c.checkDidThisDie() && !c.isDefender))
				{
					 myCrackback += c.Power;
				}
			}
			int oppCrackback = 0;
			foreach (Card c in g.opponent.board.cards)
			{
				if ((c.isCreature && !c.checkDidThisDie() && !c.isDefender))
				{
					 oppCrackback += c.Power;
				}
			}
			battle.oppCrackback = oppCrackback;
			battle.myCrackback = myCrackback;
			return battle;
		
		}
		/// <summary>
		/// Reverts every card on both boards to the state saved in the constructor.
		/// </summary>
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
