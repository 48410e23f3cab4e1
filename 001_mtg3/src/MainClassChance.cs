/*
 * Runs the deck optimizer from the console and times it. Main installs the game-state manager,
 * loads the card list and a deck file, and converts that deck to its mtg2 form. It hands the deck
 * to testPerturbsPerSecond_MUO3, which calls ManaUseOptimizer3.optimize repeatedly and prints
 * timing and cache statistics. The resulting deck is checked for a plausible land count, converted
 * back to the UI form, renamed and saved. One ManaUseOptimizerState object carries the settings
 * and the performance cache across every optimize call.
 */
using System;
using System.Collections.Generic;
using mtg2;
using GameEngineMTG;
using u8 = System.Byte;
using s8 = System.SByte;
using u16 = System.UInt16;
using s16 = System.Int16;
using u32 = System.UInt32;
using s32 = System.Int32;
using u64 = System.UInt64;
using s64 = System.Int64;

class MainClassChance
	{

		public static void Main (string[] args)
		{
			// This must be set first: testPerturbsPerSecond_MUO3 calls saveGameState on this
			// instance, and the finished deck is saved through it.
			GameStateManagerFactory.instance = new GameStateManagerGE ();

			Console.WriteLine ("GameEngineMTG Main");

			Dictionary<int,Card> grand_card_list = Card.loadCardListFromFile (false);

			Deck uideck = initDeck ("/mydecks/brarevan.txt", grand_card_list, false);
			// The translation fills mtg2Deck, which the next line reads; without it the optimizer
			// would get whatever mtg2Deck held before.
			uideck.translateUIDeck_To_mtgDeck ();
			mtg2.Deck deck = uideck.mtg2Deck;


			DateTime start = DateTime.Now;
			Console.WriteLine ("START TIME: " + start.ToLongTimeString ());
			Console.WriteLine ();


			mtg2.Deck output_deck = null;
			ManaUseOptimizer3 muo3 = null;
			int perturbs_per_sec = testPerturbsPerSecond_MUO3 (deck, out output_deck, out muo3, grand_card_list);

			testDeckQualityXray (output_deck);

			// The optimized deck is swapped in before the reverse translation, so the saved deck
			// is the optimizer's result and not the loaded one.
			uideck.mtg2Deck = output_deck;
			uideck.translateMtgDeck_To_UIDeck (grand_card_list);

			uideck.deckName = "DONE";
			uideck.saveDeckToGameState ();
			// Blocks on console input so the printed output stays visible.
			Console.Read ();

		}


		//This is the hot function to test.
		public static int testPerturbsPerSecond_MUO3 (mtg2.Deck deck, out mtg2.Deck resultDeck, 
			out ManaUseOptimizer3 muo3, Dictionary<int,Card> cardList)
		{

			Console.Write ("PPS Test MUO3 ");

			// playsize 40 selects the first land/creature band below, and runSize sets the number
			// of rounds.
			int playsize = 40;
			int gameLen = 6;
			int runSize = 60;

			ManaUseOptimizer3 optimizer = new ManaUseOptimizer3 ();


			GameStateManagerFactory.instance.saveGameState ();

			DateTime t1 = DateTime.Now;


			/* MANA USE OPTIMIZER STATE */
			ManaUseOptimizerState s = new ManaUseOptimizerState ();

			// With runSize 60 this gives 20 optimize rounds; the floor of 1 keeps at least one
			// round when runSize is below 3.
			int num_returns = runSize / 3;
			if (num_returns < 1)
				num_returns = 1;

			s.formula_curve = false;
			s.formula_drops = true;
			s.formula_player_damage = false;

			s.playsize = playsize;
			s.gameLen = gameLen;

			s.t = runSize;
			s.num_returns = num_returns;

			// A 40-card deck pins lands at exactly 17, and 41 to 60 cards allows 23 to 27. Above
			// 60 neither branch runs, so the bounds keep the state's own defaults.
			if (playsize <= 40) {
				s.minLand = 17;
				s.maxLand = 17;

				s.minCreature = 0;
				s.maxCreature = 40;
			} else if (playsize > 40 && playsize <= 60) {
				s.minLand = 23;
				s.maxLand = 27;

				s.minCreature = 0;
				s.maxCreature = 39;
			}


			/* RETURNS LOOP */
			Console.WriteLine ();

			int i;

			DeckPerfRecord dpr;
			DeckPerfRecord cache_dpr;


			for (i = 0; i < num_returns; i++) {


				// Each round starts from the previous round's output deck, and s keeps its cache
				// between rounds.
				deck = optimizer.optimize (deck, s);

				dpr = deck.dpr;

				// This is taken after optimize, so it is the best record cached so far; the null
				// check below handles the case where nothing is cached.
				cache_dpr = s.perfCache.copyOfBestDpr ();

				Console.WriteLine ("-- return #" + i + "/" + s.num_returns + " -- Max_N = " + s.max_N + " -- cache_size = " + s.perfCache.size () + " hr1k="+s.perfCache.hr1k);
				Console.WriteLine ("R=" + s.R + " S=" + s.S + " B=" + s.B + " T=" + s.T);

				double count = s.perfCache.size ();

				DateTime current_time = DateTime.Now;
				TimeSpan t = current_time - t1;
				double sec = t.TotalSeconds;
				// Cache entries per second since t1, cumulative over all rounds; a zero elapsed
				// time gives infinity as a double, not an exception.
				double cache_speed = count / sec;
				Console.WriteLine ("Cache Speed " + cache_speed);

				deck.printManaCurve ();
				deck.printDeckListByCounts ();


				if (cache_dpr != null) {

					// The best cached deck is loaded into deck only so it can be printed.
					// Restoring dpr afterwards lets the next round continue from the deck optimize
					// actually returned.
					s.restoreDeckFromDpr (deck, cache_dpr);

					deck.printManaCurve ();
					deck.printDeckListByCounts ();

					s.restoreDeckFromDpr (deck, dpr);
				}

			} //returns loop

			resultDeck = deck;


			DateTime t2 = DateTime.Now;

			double perfCount = optimizer.count;
			TimeSpan elapsed = t1 - t2;
			// its negative so have to use absolute value
			elapsed = elapsed.Duration ();
			// optimizer.count divided by total seconds, rounded; for example 1200 evaluations over
			// 4 s gives 300.
			double pps = (int)Math.Round (perfCount / elapsed.TotalSeconds);			


			Console.WriteLine ("Game/Sec = " + ((double)s.num_games / s.t));

			muo3 = optimizer;

			return (int)pps;

		}


		/* Print out the best solved cached deck */
		public static void printBestCache (ManaUseOptimizerState s, mtg2.Deck d)
		{
			d.countLands ();
			Console.WriteLine ("Main:" + d.cards.Count + " SB:" + d.sideboard.Count + 
				" Out of " + s.perfCache.size () + "  " + s.perfCache.bestGuid () + " : " + 
				s.perfCache.bestScore () + " >> GUID: " + d.dpr.guid.ToString() + 
				" -> Land: " + d.numberLands + " Mana " + (d.dpr.sum_X / d.dpr.N));
		}


		/// <summary>
		/// Thin wrapper that reads an MTGGoldfish-format deck file against cardList, passing
		/// addAllToSideboard straight through.
		/// </summary>
		public static Deck initDeck (string csvname, Dictionary<int,Card> cardList, bool addAllToSideboard)
		{
			return Deck.loadDeck_MTGGOLDFISH_File (csvname, cardList, addAllToSideboard);
		}

		public static bool testDeckQuality (Deck deck)
		{

			bool success = false;

			Console.Write ("Deck Stats: N=" + deck.N + ", sumX=" + deck.sum_X + " sumX2=" + deck.sum_X2);

			int landcount = deck.countIndividualCards (deck.landCardList);
			// Passes only for 10 to 30 lands inclusive: 17 passes, while 9 or 31 prints a failure
			// and returns false at once.
			if (landcount < 10 || landcount > 30) {
				Console.WriteLine ("  QUALITY FAILED: Land Count = " + landcount);
				return success;
			} else {
				Console.WriteLine ("  QUALITY PASSED: Land Count = " + landcount);
				success = true;
			}


			return success;
		}


		public static bool testDeckQualityXray (mtg2.Deck deck)
		{

			bool success = false;

			Console.Write ("Deck Stats: Mana = " + (deck.dpr.sum_X / deck.dpr.N) + " N=" + deck.dpr.N + ", sumX=" + deck.dpr.sum_X + " sumX2=" + deck.dpr.sum_X2);

			// countLands refreshes numberLands before it is read; skipping the call would test a
			// stale count.
			deck.countLands ();
			int landcount = deck.numberLands;
			if (landcount < 10 || landcount > 30) {
				Console.WriteLine ("  QUALITY FAILED: Land Count = " + landcount);
				return success;
			} else {
				Console.WriteLine ("  QUALITY PASSED: Land Count = " + landcount);
				success = true;
			}


			return success;
		}

		//useful function to print a deck list sorted by type
		public static void printDeckList (Deck deck)
		{
			Console.WriteLine ("Deck Main: " + deck.totalMainDeckCardCount () + 
				" (total = " + deck.totalCardCount + ")");
			
			Console.WriteLine ("Deck Creatures: " + deck.printIndividualCards (deck.creatureCardList));
			Console.WriteLine ("Deck Sorceries: " + deck.printIndividualCards (deck.sorceryCardList));
			Console.WriteLine ("Deck Instants: " + deck.printIndividualCards (deck.instantCardList));
			Console.WriteLine ("Deck Enchantment: " + deck.printIndividualCards (deck.enchantmentCardList));
			Console.WriteLine ("Deck Artifact: " + deck.printIndividualCards (deck.artifactCardList));
			Console.WriteLine ("Deck Planeswalkers: " + deck.printIndividualCards (deck.planeswalkerCardList));

			Console.WriteLine ("Deck Lands: " + deck.printIndividualCards (deck.landCardList));


		}

	}
