namespace mtg2.stats
{
	public class BattleStat
	{
		public int myLife;
		public int oppLife;
		int myTurnsToKill;
		int oppTurnsToKill;
		public int myChumps;
		public int oppChumps;
		int turnAdvantage;
		public int myCardsLost;
		public int oppCardLost;
		int CardAdvantage_Renamed;// #opp cards lost - my cards lost
		public int myManaLost;
		public int oppManaLost;
		int ManaAdvantage_Renamed;
		int BigResult_Renamed;
		public int myDamageDealt;
		public int oppCrackback;// opp board power at endofdamage
		public int myCrackback;// my board power at endofdamage
		public bool gameWon;
		/// <summary>
		/// turns the opponent needs to kill me minus turns I need to kill the opponent,
		/// adjusted by chump blocks; a positive number favors me
		/// </summary>
		public virtual int TurnAdvantage
		{
			get
			{
				// With OppTurnsToKill 4, MyTurnsToKill 2 and no chumps, this is 2.
				return OppTurnsToKill - MyTurnsToKill - oppChumps + myChumps;
			}
			
		}

		public virtual int CardAdvantage
		{
			
			get
			{
				return oppCardLost - myCardsLost;
			}
			
		}

		public virtual int ManaAdvantage
		{
			
			get
			{
				return oppManaLost - myManaLost;
			}
			
		}

		/// <summary>
		/// Card and mana advantage are summed with equal weight.
		/// </summary>
		public virtual int BigResult
		{
			get
			{
				return CardAdvantage + ManaAdvantage;
			}
		}

		/// <summary>
		/// Ceiling of oppLife / myCrackback, so 7 life against 3 power gives 3. A life of 0 or
		/// below yields 0 or a negative count.
		/// </summary>
		public virtual int MyTurnsToKill
		{
			get
			{
				// turns my surviving attackers need to kill the opponent
				if (myCrackback == 0) //no crackback: just return 100
				{
					return 100;
				}
				// number of turns required is round up life total / damage per turn
				int t2k = oppLife / myCrackback; //this is a bit of a misnomer as it can result in a 0
				if ((oppLife % myCrackback) > 0)
				{
					t2k++;
				}
				return t2k;
			}
		}

		/// <summary>
		/// Same rule from the opponent's side, using myLife and oppCrackback; 100 when the opponent
		/// has no crackback.
		/// </summary>
		public virtual int OppTurnsToKill
		{
			
			get
			{
				if (oppCrackback == 0)
				{
					return 100;
				}
				int t2k = myLife / oppCrackback;
				if ((myLife % oppCrackback) > 0)
				{
					t2k++;
				}
				return t2k;
			}
			
		}
	}
}
