/*
 * Installs a game-state manager, loads the card list once, then measures how many simulated games
 * per second four deck files run at. It does this in three rounds, moving from few tests with many
 * games each to many tests with few games each, and prints an averaged speed after every call.
 * After a key press it loads one more deck and converts it to the mtg2 form. It then runs a
 * mana-use optimizer search with fixed settings, checks the land count of the result, prints
 * timings, and saves the resulting deck back through the UI deck. measureGPS and
 * testPerturbsPerSecond_MUO3 each time their own work with DateTime.Now, and the remaining static
 * methods only print or check decks.
 */
using System;
using System.Collections.Generic;
using mtg2;

internal class MainClass
{
	/// <summary>
	/// Starts me.
	/// </summary>
	/// <param name="args">Arguments.</param>
	public static void Main (string[] args)
	{
		// Must be set before anything reads GameStateManagerFactory.instance;
		// testPerturbsPerSecond_MUO3 calls saveGameState on it.
		GameStateManagerFactory.instance = new GameStateManagerGE ();
		Console.WriteLine ("GameEngineMTG Main");
		Deck deck = null;
		mtg2.Deck xdeck;
		// Loaded once and passed to every deck load and conversion below.
		Dictionary<int,Card> cardList = Card.loadCardListFromFile (false);
		Console.WriteLine ();

		Console.WriteLine (".================ WARM UP: 5 tests @ 500 games ================================");
		// Each call reloads the named deck file and overwrites deck and xdeck; the returned
		// average speed is printed inside measureGPS and discarded here.
		measureGPS (out deck, out xdeck, cardList, "test1_aetherhubs.txt", 5, 500);
		measureGPS (out deck, out xdeck, cardList, "test2_basics.txt", 5, 500);
		measureGPS (out deck, out xdeck, cardList, "test3_limited_evolvingwilds.txt", 5, 500);
		measureGPS (out deck, out xdeck, cardList, "test4_3c_constructed.txt", 5, 500);

		Console.WriteLine ();
		Console.WriteLine (".================== MIDDLE: 60 tests @ 350 games ================================");
		// Each deck file is measured three times in this round and the next, so the spread between
		// runs shows in the printed speeds.
		measureGPS (out deck, out xdeck, cardList, "test1_aetherhubs.txt", 60, 350);
		measureGPS (out deck, out xdeck, cardList, "test1_aetherhubs.txt", 60, 350);
		measureGPS (out deck, out xdeck, cardList, "test1_aetherhubs.txt", 60, 350);
		measureGPS (out deck, out xdeck, cardList, "test2_basics.txt", 60, 350);
		measureGPS (out deck, out xdeck, cardList, "test2_basics.txt", 60, 350);
		measureGPS (out deck, out xdeck, cardList, "test2_basics.txt", 60, 350);
		measureGPS (out deck, out xdeck, cardList, "test3_limited_evolvingwilds.txt", 60, 350);
		measureGPS (out deck, out xdeck, cardList, "test3_limited_evolvingwilds.txt", 60, 350);
		measureGPS (out deck, out xdeck, cardList, "test3_limited_evolvingwilds.txt", 60, 350);
		measureGPS (out deck, out xdeck, cardList, "test4_3c_constructed.txt", 60, 350);
		measureGPS (out deck, out xdeck, cardList, "test4_3c_constructed.txt", 60, 350);
		measureGPS (out deck, out xdeck, cardList, "test4_3c_constructed.txt", 60, 350);

		Console.WriteLine ();
		Console.WriteLine (".================== MUO SIG: 1000 tests @ 20 games =================================");
		// With only 20 games per test, each speed sample covers a much shorter span than in the
		// rounds above.
		measureGPS (out deck, out xdeck, cardList, "test1_aetherhubs.txt", 1000, 20);
		measureGPS (out deck, out xdeck, cardList, "test1_aetherhubs.txt", 1000, 20);
		measureGPS (out deck, out xdeck, cardList, "test1_aetherhubs.txt", 1000, 20);
		measureGPS (out deck, out xdeck, cardList, "test2_basics.txt", 1000, 20);
		measureGPS (out deck, out xdeck, cardList, "test2_basics.txt", 1000, 20);
		measureGPS (out deck, out xdeck, cardList, "test2_basics.txt", 1000, 20);
		measureGPS (out deck, out xdeck, cardList, "test3_limited_evolvingwilds.txt", 1000, 20);
		measureGPS (out deck, out xdeck, cardList, "test3_limited_evolvingwilds.txt", 1000, 20);
		measureGPS (out deck, out xdeck, cardList, "test3_limited_evolvingwilds.txt", 1000, 20);
		measureGPS (out deck, out xdeck, cardList, "test4_3c_constructed.txt", 1000, 20);
		measureGPS (out deck, out xdeck, cardList, "test4_3c_constructed.txt", 1000, 20);
		measureGPS (out deck, out xdeck, cardList, "test4_3c_constructed.txt", 1000, 20);

		Console.WriteLine ();
		Console.ReadKey ();
		deck = initDeck ("mono_red_test.txt", cardList, false);
		// Fills deck.mtg2Deck from the UI deck; the optimizer below works only on that mtg2 form.
		deck.translateUIDeck_To_mtgDeck ();
		mtg2.Deck xrayDeck = deck.mtg2Deck;

		DateTime t1 = DateTime.Now; // start time
		DateTime t2 = DateTime.Now;

		// return the final answer in this deck
		mtg2.Deck result = null;

		ManaUseOptimizer3 muo = null;

		// Sets result and muo through out parameters; the returned perturbs-per-second figure is
		// not kept here.
		testPerturbsPerSecond_MUO3 (xrayDeck, out result, out muo, cardList);

		testDeckQualityXray (result);
		t2 = DateTime.Now;

		Console.WriteLine ("START TIME: " + t1.ToLongTimeString());
		Console.WriteLine ("END TIME: " + t2.ToLongTimeString());
		// t1 is earlier than t2, so t1 - t2 is negative and Duration turns it positive; the span
		// covers the optimizer run and the quality check.
		Console.WriteLine ("ELAPSED: " + (t1 - t2).Duration().TotalSeconds);

		// The optimized deck replaces the one converted earlier, is translated back into UI form
		// with the card list, renamed, and then saved.
		deck.mtg2Deck = result;
		deck.translateMtgDeck_To_UIDeck (cardList);
		deck.deckName = "DONE";
		deck.saveDeckToGameState ();
		Console.Read ();
	}

	/// <summary>
	/// Loads the deck, attaches a mulligan decider, and runs numTests tests, each a fresh
	/// Game4Shard playing numGames games. It returns the mean of the per-test games-per-second
	/// values, rounded to a whole number; for example, three tests of 350 games taking 0.5 s, 0.5 s
	/// and 0.7 s give 700, 700 and 500, which average to 633.
	/// </summary>
	public static double measureGPS(out Deck deck, out mtg2.Deck xrayDeck, Dictionary<int,Card> cardList,
		string deckName, int numTests, int numGames) {
		double SUM = 0; // used to find average
		deck = initDeck (deckName, cardList, false);
		deck.translateUIDeck_To_mtgDeck ();
		xrayDeck = deck.mtg2Deck;
		// Inject the mulligan algorithm for this test.
		xrayDeck.mulliganDecider = new GameEngineMTG.MulliganDecider (xrayDeck);

		// Speed Test
		DateTime dt1 = DateTime.Now;
		DateTime dt2 = DateTime.Now;
		// Each test builds a new Game4Shard, so the p1.cumulativeStats read below cover only that
		// test's games.
		for (int i = 0; i < numTests; i++) {
			dt1 = DateTime.Now;

			mtg2.Game4Shard xG4x = new mtg2.Game4Shard (false);
			xG4x.playGame (false, xG4x, numGames, 8, xrayDeck, null,
				mtg2.Player.AttackType.OPPORTUNIST, mtg2.Player.AttackType.OPPORTUNIST);
			// Drops and damage are averaged per game and rounded up; for example, 47 drops over 20
			// games gives 3. Only games per second goes into SUM.
			int xrayDrops = (int)Math.Ceiling ((double)xG4x.p1.cumulativeStats.Drops / xG4x.p1.cumulativeStats.GamesPlayed);
			double xrayMana = (int)xG4x.p1.cumulativeStats.ManaPercent;
			int xrayDmg = (int)Math.Ceiling ((double)((float)xG4x.p1.cumulativeStats.sumDamageToOpponent / xG4x.p1.cumulativeStats.GamesPlayed));
			int xrayScrew = (int)(xG4x.p1.cumulativeStats.turnsColorScrewed / xG4x.p1.cumulativeStats.gameLength);
			dt2 = DateTime.Now;

			double games = numGames;
			// dt1 is earlier than dt2, so Duration is needed to get a positive span.
			double time = (dt1 - dt2).Duration().TotalSeconds;
			double cur_speed = games / time;
			SUM += cur_speed;
		}
		// This averages the per-test speeds; it is not total games divided by total time.
		SUM = Math.Round (SUM / numTests, 0);
		Console.WriteLine ("SPEED " + deckName + ": \t\t" + SUM);
		return SUM;
	}

	/// <summary>
	/// Tests the PPS (perturbs per second) of current GPS machine configuration, using MUO3.
	/// We create a ManaUseOptimizerState (MUO) and do MUO.optimize() on it. This will
	/// run the Depth First Hill Climbing Algorithm which explores and find decks with 
	/// good GPS.
	/// </summary>
	/// <returns>Perturbs Per Second (PPS)</returns>
	public static int testPerturbsPerSecond_MUO3(mtg2.Deck deck, out mtg2.Deck resultDeck, out ManaUseOptimizer3 muo3,
		Dictionary<int,Card> cardList) {

		Console.Write ("PPS Test MUO3 ");
		// These fixed settings decide the search: playsize 40 selects the first land and creature
		// range below, and t = 200 gives 66 returns through integer division.
		int playsize = 40;
		int gameLen = 5;
		int t = 200;

		ManaUseOptimizer3 muo = new ManaUseOptimizer3 ();
		GameStateManagerFactory.instance.saveGameState ();
		DateTime dt1 = DateTime.Now;

		// new test using seriously reforged MUO3
		GameEngineMTG.ManaUseOptimizerState s = new GameEngineMTG.ManaUseOptimizerState ();
		GameStateManagerFactory.instance.saveGameState ();

		// Figure out the merge cycle number. This helps keep track of the progress
		// during on-going searches.
		int merge_cycle_len = t / 3;
		// The clamp keeps at least one optimize pass when t is below 3.
		if (merge_cycle_len < 1)
			merge_cycle_len = 1;
		// Only the drops formula is switched on for scoring.
		s.formula_curve = false;
		s.formula_drops = true;
		s.formula_player_damage = false;

		// Set initial parameters for MUO
		s.playsize = playsize;
		s.gameLen = gameLen;
		s.t = t;
		s.num_returns = merge_cycle_len;

		// With playsize 40 the first branch applies: 0–20 lands and 0–40 creatures. A playsize
		// above 60 matches neither branch and leaves the state's own limits in place.
		if (playsize <= 40) {
			s.minLand = 0;
			s.maxLand = 20;
			s.minCreature = 0;
			s.maxCreature = 40;
		} else if (playsize > 40 && playsize <= 60) {
			s.minLand = 23;
			s.maxLand = 25;
			s.minCreature = 0;
			s.maxCreature = 40;
		}
		
		// Now do multiple runs for the hill climbing, and choose the best of each return.
		Console.WriteLine ();
		TimeSpan dif;
		for (int kk = 0; kk < merge_cycle_len; kk++) {
			// Each pass feeds the previous pass's returned deck back in, so the search continues
			// from the last result.
			deck = muo.optimize (deck, s);

			// If the returned deck is different from us, then the MUO has optimized
			// and found a better deck. Return this new dominant genome.
			GameEngineMTG.DeckPerfRecord dpr = deck.dpr;
			// The deck's own record is captured first so it can be restored after the cache's best
			// deck has been printed.
			GameEngineMTG.DeckPerfRecord cacheBest = s.perfCache.copyOfBestDpr ();

			Console.Clear ();
			Console.WriteLine ("-- return #" + kk + "/" + s.num_returns
				+ " -- Max_N = " + s.max_N
				+ " -- cache_size = " + s.perfCache.size () + " hr1k=" + s.perfCache.hr1k);

			Console.WriteLine ("R=" + s.R + " S=" + s.S + " B=" + s.B + " T=" + s.T);

			// Performance tuning tracking
			double cacheSize = s.perfCache.size ();
			dif = DateTime.Now - dt1;
			// Cache entries per second since dt1; dt1 was taken before the state was built, so
			// setup time is included.
			double speed = cacheSize / dif.TotalSeconds;
			Console.WriteLine ("Cache Speed " + speed);

			deck.printManaCurve ();
			deck.printDeckListByCounts ();

			// Loads the cache's best record into deck only to print it, then restores the deck's
			// own record. The next optimize pass therefore continues from the returned deck, not
			// from the cache best.
			if (cacheBest != null) {
				s.restoreDeckFromDpr (deck, cacheBest);
				deck.printManaCurve ();
				deck.printDeckListByCounts ();
				s.restoreDeckFromDpr (deck, dpr);
			}
		}

		resultDeck = deck;

		DateTime dt2 = DateTime.Now;
		// muo.count is read once after all passes, and the elapsed time includes the console
		// output of every pass.
		double perturbCount = muo.count;
		dif = (dt1 - dt2).Duration ();
		double pps = perturbCount / dif.TotalSeconds;
		pps = (int)Math.Round (pps);

		Console.WriteLine ("Perturbs per Second PPS = " + pps.ToString ());
		muo3 = muo;
		return (int)pps;
	}

	/// <summary>
	/// Calls countLands first so numberLands is current, then prints main and sideboard sizes, the
	/// cache size, the best GUID and score, and this deck's GUID, land count and average mana sum_X
	/// / N.
	/// </summary>
	public static void printBestCache(GameEngineMTG.ManaUseOptimizerState s, mtg2.Deck d) {
		d.countLands();
		Console.WriteLine("Main:" + d.cards.Count + " SB:" + d.sideboard.Count + " Out of " + s.perfCache.size() + "  " +
			s.perfCache.bestGuid() + " : " + s.perfCache.bestScore() +
			" >> GUID: " + d.dpr.guid.ToString() + " -> Land: " + d.numberLands + " Mana " 
			+ d.dpr.sum_X / d.dpr.N);
	}

	public static Deck initDeck(string csvname, Dictionary<int,Card> cardList, bool addAllToSideboard) {
		return Deck.loadDeck_MTGGOLDFISH_File (csvname, cardList, addAllToSideboard);
	}

	/// <summary>
	/// Prints N and the sums, then passes only if the land count from landCardList is between 10
	/// and 30 inclusive; 9 or 31 fails.
	/// </summary>
	public static bool testDeckQuality(Deck deck) {
		bool result = false;
		Console.Write("Deck Stats: N=" + deck.N + ", sumX=" 
			+ deck.sum_X + " sumX2=" + deck.sum_X2);
		int LC = deck.countIndividualCards (deck.landCardList);
		if (LC < 10 || LC > 30) {
			Console.WriteLine ("  QUALITY FAILED: Land Count = " + LC);
			return result;
		} else {
			Console.WriteLine ("  QUALITY PASSED: Land Count = " + LC);
		}

		result = true;
		return result;
	}

	/// <summary>
	/// Applies the same 10–30 land rule to an mtg2 deck, calling countLands first to refresh
	/// numberLands, and also prints the dpr mana average sum_X / N.
	/// </summary>
	public static bool testDeckQualityXray (mtg2.Deck deck)   {
		bool result = false;
		Console.Write("Deck Stats: Mana = " + deck.dpr.sum_X / deck.dpr.N +
			" N=" + deck.dpr.N + ", sumX=" 
			+ deck.dpr.sum_X + " sumX2=" + deck.dpr.sum_X2);

		deck.countLands ();
		int LC = deck.numberLands;
		if (LC < 10 || LC > 30) {
			Console.WriteLine ("  QUALITY FAILED: Land Count = " + LC);
			return result;
		} else {
			Console.WriteLine ("  QUALITY PASSED: Land Count = " + LC);
		}

		result = true;
		return result;
	}

	/// <summary>
	/// Prints the main-deck count and the total, then each card-type list in a fixed order ending
	/// with lands.
	/// </summary>
	public static void printDeckList(Deck deck) {

		Console.WriteLine ("Deck Main: " + deck.totalMainDeckCardCount() + " (total = " +
			deck.totalCardCount + ")" );
		Console.WriteLine ("Deck Creatures: " + deck.printIndividualCards (deck.creatureCardList));
		Console.WriteLine ("Deck Sorceries: " + deck.printIndividualCards (deck.sorceryCardList));
		Console.WriteLine ("Deck Instants: " + deck.printIndividualCards (deck.instantCardList));
		Console.WriteLine ("Deck Enchantment: " + deck.printIndividualCards (deck.enchantmentCardList));
		Console.WriteLine ("Deck Artifact: " + deck.printIndividualCards (deck.artifactCardList));
		Console.WriteLine ("Deck Planeswalkers: " + deck.printIndividualCards (deck.planeswalkerCardList));
		Console.WriteLine ("Deck Lands: " + deck.printIndividualCards (deck.landCardList));
	}
		
}
