/*
 * Accumulates per-game play statistics and reports averages. A fresh instance collects one game,
 * accumulateStats adds it into a running total and counts the game, and dumpStats prints averages
 * over a given number of games. worst and best merge another instance field by field into a
 * worst-case or best-case record. Setters for drops, power and toughness also widen the tracked
 * maximum and minimum, and the copy constructor copies every field.
 */
using System;

namespace mtg2.stats
{
	public class ManaStat
	{
		/// <summary>
		/// Only accumulateStats increments this, and only clearSimpleStats resets it.
		/// </summary>
		virtual public int GamesPlayed
		{
			get
			{
				return gamesPlayed;
			}
			
		}
		private int gamesPlayed;
		private double drops;
		private double maxDrop;
		/// <summary>
		/// minDrop starts at 0, so the Drops setter only lowers it for negative values.
		/// </summary>
		private double minDrop;
		public int sumPossibleMana;
		private float manaPercent;
		private int maxSpellsInOneTurn;
		private int spellsPlayed;
		private int spellsPlayedNoBoardEffect;
		private int landsDrawn;
		private int landsPlayed;
		private int castable;
		private int power, toughness;
		private int maxPower, minPower;
		private int maxToughness, minToughness;
		private int scrys;
		private int drawCards;
		private int drawSpells;
		private int lifeGain, lifeLoss, drains;
		public int sumDamageToOpponent;
		public int sumCombatDamageDealt;
		public int sumCombatDamageAbsorbed;
		public float turnsColorScrewed;
		private int turnsToKill;
		public float gameLength;
		public ManaStat()
		{
		}
		
		/// <summary>
		/// Copies every field one by one, including private ones, so the copy can be accumulated or
		/// merged without changing the source.
		/// </summary>
		public ManaStat(ManaStat ms)
		{
			this.gamesPlayed = ms.gamesPlayed;
			this.drops = ms.drops;
			this.maxDrop = ms.maxDrop;
			this.minDrop = ms.minDrop;
			
			this.sumPossibleMana = ms.sumPossibleMana;
			this.manaPercent = ms.manaPercent;
			this.maxSpellsInOneTurn = ms.maxSpellsInOneTurn;
			
			this.spellsPlayed = ms.spellsPlayed;
			this.spellsPlayedNoBoardEffect = ms.spellsPlayedNoBoardEffect;
			
			this.landsDrawn = ms.landsDrawn;
			this.landsPlayed = ms.landsPlayed;
			
			this.castable = ms.castable;
			this.power = ms.power;
			this.toughness = ms.toughness;
			
			this.maxPower = ms.maxPower;
			this.minPower = ms.minPower;
			this.maxToughness = ms.maxToughness;
			this.minToughness = ms.minToughness;
			
			this.scrys = ms.scrys;
			this.drawCards = ms.drawCards;
			this.drawSpells = ms.drawSpells;
			
			this.lifeGain = ms.lifeGain;
			this.lifeLoss = ms.lifeLoss;
			this.drains = ms.drains;
			
			this.sumDamageToOpponent = ms.sumDamageToOpponent;
			this.sumCombatDamageDealt = ms.sumCombatDamageDealt;
			this.sumCombatDamageAbsorbed = ms.sumCombatDamageAbsorbed;
			
			turnsColorScrewed = ms.turnsColorScrewed;
			turnsToKill = ms.turnsToKill;
			gameLength = ms.gameLength;
		}

		/// <summary>
		/// Resets only part of the state: drops, castables, lands played, damage sums, possible
		/// mana, turns to kill, max drop, scrys, spells played, colour-screwed turns, game length
		/// and the game count. Min drop, the power and toughness ranges, draws, life values and
		/// lands drawn keep their values.
		/// </summary>
		public virtual void clearSimpleStats()
		{
			landsPlayed = 0;
			LandsPlayed = 0;
			this.sumDamageToOpponent = 0;
			this.sumCombatDamageDealt = 0;
			this.sumCombatDamageAbsorbed = 0;
			Drops = 0;
			Castable = 0;
			sumPossibleMana = 0;
			TurnsToKill = 0;
			MaxDrop = 0;
			Scrys = 0;
			SpellsPlayed = 0;
			Castable = 0;
			turnsColorScrewed = 0;
			gameLength = 0;
			gamesPlayed = 0;
		}

		/// <summary>
		/// Sums the counting fields and raises the game count by one. MaxDrop is added too, so
		/// dividing it by games gives the average per-game maximum. Power, toughness, draws, life
		/// values and lands drawn are not added.
		/// </summary>
		public virtual void accumulateStats(ManaStat add)
		{
			Castable = Castable + add.Castable;
			Drops = Drops + add.Drops;
			LandsPlayed = LandsPlayed + add.LandsPlayed;
			sumPossibleMana += add.sumPossibleMana;
			sumDamageToOpponent += add.sumDamageToOpponent;
			sumCombatDamageDealt += add.sumCombatDamageDealt;
			sumCombatDamageAbsorbed += add.sumCombatDamageAbsorbed;
			SpellsPlayed = SpellsPlayed + add.spellsPlayed;
			Scrys = Scrys + add.Scrys;
			SpellsPlayedNoBoardEffect = SpellsPlayedNoBoardEffect + add.spellsPlayedNoBoardEffect;
			TurnsToKill = TurnsToKill + add.TurnsToKill;
			MaxDrop = MaxDrop + add.MaxDrop;
			turnsColorScrewed += add.turnsColorScrewed;
			gameLength += add.gameLength;
			gamesPlayed++;
		}

		/// <summary>
		/// Averages over games, except turns to kill, which divides by gamesWon; with gamesWon 0
		/// the float division gives infinity or NaN. Example: Drops 45 over 10 games is 4.5,
		/// TurnsToKill 56 over 8 wins is 7.0, and D/T is 4.5/7, printed as 0.64.
		/// </summary>
		public virtual void dumpStats(int games, int gamesWon)
		{
			float drops = (float) this.Drops / games;
			float castables = (float) this.Castable / games;
			float t2k = (float) this.TurnsToKill / gamesWon;
			Console.Write("TTKILL: " + (System.Math.Round(t2k * 10.0) / 10.0));
			Console.Write("\tDROPS: " + (System.Math.Round(drops * 100.0) / 100.0));
			Console.Write("\t(D/T: " + (System.Math.Round(drops * 100.0 / t2k) / 100.0) + ")");
			Console.Write("\tCASTABLES: " + (System.Math.Round(castables * 100.0) / 100.0));
		}

		/// <summary> keeps the worse of each value
		/// </summary>
		/// <param name="m">
		/// stats to compare with
		/// </param>
		public virtual void worst(ManaStat m)
		{
			// Keeps the lower value of each listed field, except LifeLoss, where the higher one is
			// kept; e.g. Castable 3 merged with 5 stays 3.
			if (m.Castable < Castable)
			{
				Castable = m.Castable;
			}
			if (m.Drains < Drains)
			{
				Drains = m.Drains;
			}
			if (m.DrawCards < DrawCards)
			{
				DrawCards = m.DrawCards;
			}
			if (m.DrawSpells < DrawSpells)
			{
				DrawSpells = m.DrawSpells;
			}
			if (m.Drops < Drops)
			{
				Drops = m.Drops;
			}
			if (m.LandsDrawn < LandsDrawn)
			{
				LandsDrawn = m.LandsDrawn;
			}
			if (m.LandsPlayed < LandsPlayed)
			{
				LandsPlayed = m.LandsPlayed;
			}
			if (m.LifeGain < LifeGain)
			{
				LifeGain = m.LifeGain;
			}
			if (m.LifeLoss > LifeLoss)
			{
				LifeLoss = m.LifeLoss;
			}
			if (m.MaxDrop < MaxDrop)
			{
				MaxDrop = m.MaxDrop;
			}
			if (m.MaxPower < MaxPower)
			{
				MaxPower = m.MaxPower;
			}
			if (m.MaxSpellsInOneTurn < MaxSpellsInOneTurn)
			{
				MaxSpellsInOneTurn = m.MaxSpellsInOneTurn;
			}
			if (m.MaxToughness < MaxToughness)
			{
				MaxToughness = m.MaxToughness;
			}
			if (m.MinDrop < MinDrop)
			{
				MinDrop = m.MinDrop;
			}
			if (m.MinPower < MinPower)
			{
				MinPower = m.MinPower;
			}
			if (m.MinToughness < MinToughness)
			{
				MinToughness = m.MinToughness;
			}
		}

		/// <summary> keeps the better of each value
		/// </summary>
		/// <param name="m">
		/// stats to compare with
		/// </param>
		public virtual void best(ManaStat m)
		{
			// Mirror of worst: keeps the higher value except for LifeLoss, where the lower one is
			// kept. Fields not listed, such as spells played, scrys and turns to kill, are left
			// unchanged.
			if (m.Castable > Castable)
			{
				Castable = m.Castable;
			}
			if (m.Drains > Drains)
			{
				Drains = m.Drains;
			}
			if (m.DrawCards > DrawCards)
			{
				DrawCards = m.DrawCards;
			}
			if (m.DrawSpells > DrawSpells)
			{
				DrawSpells = m.DrawSpells;
			}
			if (m.Drops > Drops)
			{
				Drops = m.Drops;
			}
			if (m.LandsDrawn > LandsDrawn)
			{
				LandsDrawn = m.LandsDrawn;
			}
			if (m.LandsPlayed > LandsPlayed)
			{
				LandsPlayed = m.LandsPlayed;
			}
			if (m.LifeGain > LifeGain)
			{
				LifeGain = m.LifeGain;
			}
			if (m.LifeLoss < LifeLoss)
			{
				LifeLoss = m.LifeLoss;
			}
			if (m.MaxDrop > MaxDrop)
			{
				MaxDrop = m.MaxDrop;
			}
			if (m.MaxPower > MaxPower)
			{
				MaxPower = m.MaxPower;
			}
			if (m.MaxSpellsInOneTurn > MaxSpellsInOneTurn)
			{
				MaxSpellsInOneTurn = m.MaxSpellsInOneTurn;
			}
			if (m.MaxToughness > MaxToughness)
			{
				MaxToughness = m.MaxToughness;
			}
			if (m.MinDrop > MinDrop)
			{
				MinDrop = m.MinDrop;
			}
			if (m.MinPower > MinPower)
			{
				MinPower = m.MinPower;
			}
			if (m.MinToughness > MinToughness)
			{
				MinToughness = m.MinToughness;
			}
		}
		
		/// <summary>
		/// Returns drops per possible mana and caches it in manaPercent, e.g. 6 drops with 8
		/// possible mana gives 0.75. If either value is 0, it returns 0 without updating the cache.
		/// </summary>
		public virtual float ManaPercent
		{
			get
			{
				if (((sumPossibleMana == 0) || drops == 0))
					return 0;
				manaPercent = ((float) drops) / sumPossibleMana;
				return manaPercent;
			}
		}

		public virtual double Drops
		{
			
			get
			{
				return drops;
			}
			
			// Setting drops also widens maxDrop and minDrop, so setting MaxDrop afterwards
			// overrides the widened value.
			set
			{
				drops = value;
				if (value > maxDrop)
				{
					maxDrop = value;
				}
				if (value < minDrop)
				{
					minDrop = value;
				}
			}
			
		}

		public virtual double MaxDrop
		{
			
			set
			{
				maxDrop = value;
			}
			
			get
			{
				return maxDrop;
			}
			
		}

		public virtual double MinDrop
		{
			set
			{
				minDrop = value;
			}

			get
			{
				return minDrop;
			}
		}

		/// <summary>
		/// Changed only by worst, best, the copy constructor and its own setter; accumulateStats
		/// and clearSimpleStats leave it alone.
		/// </summary>
		public virtual int MaxSpellsInOneTurn
		{
			get
			{
				return maxSpellsInOneTurn;
			}

			set
			{
				maxSpellsInOneTurn = value;
			}
			
		}

		public virtual int SpellsPlayed
		{
			
			get
			{
				return spellsPlayed;
			}

			set
			{
				spellsPlayed = value;
			}
			
		}

		public virtual int SpellsPlayedNoBoardEffect
		{
			
			set
			{
				spellsPlayedNoBoardEffect = value;
			}
			
			get
			{
				return spellsPlayedNoBoardEffect;
			}
			
		}

		public virtual int LandsDrawn
		{
			
			get
			{
				return landsDrawn;
			}
			
			set
			{
				landsDrawn = value;
			}
			
		}

		public virtual int LandsPlayed
		{
			
			get
			{
				return landsPlayed;
			}
			set
			{
				landsPlayed = value;
			}
			
		}

		public virtual int Castable
		{
			
			get
			{
				return castable;
			}
			
			set
			{
				castable = value;
			}
			
		}

		public virtual int Power
		{
			get
			{
				return power;
			}

			// Like Drops, the power setter widens the max and min through their properties;
			// because minPower starts at 0, the minimum only moves for negative power.
			set
			{
				power = value;
				if (value > maxPower)
				{
					MaxPower = value;
				}
				if (value < minPower)
				{
					MinPower = value;
				}
			}
			
		}

		public virtual int Toughness
		{
			
			get
			{
				return toughness;
			}
			
			// Same widening rule as Power, applied to the toughness range.
			set
			{
				toughness = value;
				if (value > maxToughness)
				{
					MaxToughness = value;
				}
				if (value < minToughness)
				{
					MinToughness = value;
				}
			}
			
		}

		public virtual int MaxPower
		{
			
			set
			{
				maxPower = value;
			}
			
			get
			{
				return maxPower;
			}
			
		}

		public virtual int MinPower
		{
			
			get
			{
				return minPower;
			}
			
			set
			{
				minPower = value;
			}
			
		}

		public virtual int MaxToughness
		{
			get
			{
				return maxToughness;
			}

			set
			{
				maxToughness = value;
			}

		}

		public virtual int MinToughness
		{
			
			get
			{
				return minToughness;
			}
			
			set
			{
				minToughness = value;
			}
			
		}

		public virtual int Scrys
		{
			set
			{
				scrys = value;
			}

			get
			{
				return scrys;
			}
			
		}

		public virtual int DrawCards
		{
			get
			{
				return drawCards;
			}
			
			set
			{
				drawCards = value;
			}
			
		}

		public virtual int DrawSpells
		{
			get
			{
				return drawSpells;
			}
			
			set
			{
				drawSpells = value;
			}
			
		}

		public virtual int LifeGain
		{
			get
			{
				return lifeGain;
			}

			set
			{
				lifeGain = value;
			}
			
		}

		public virtual int LifeLoss
		{
			
			get
			{
				return lifeLoss;
			}
			
			set
			{
				lifeLoss = value;
			}
			
		}

		public virtual int Drains
		{
			
			get
			{
				return drains;
			}
			
			set
			{
				drains = value;
			}
			
		}

		/// <summary>
		/// Holds a sum of turns to kill once accumulated; dumpStats divides it by games won.
		/// </summary>
		public virtual int TurnsToKill
		{
			set
			{
				turnsToKill = value;
			}
			
			get
			{
				return turnsToKill;
			}
			
		}
	}
}
