/*
 * Runs repeated simulated games between one or two decks and collects win, mulligan, damage and
 * mana statistics. playGame sets up both players, then for each game deals opening hands,
 * alternates who goes first and steps through turns: untap, draw, land play, casting through the
 * Player methods, optional combat, random creature losses and end-of-turn actions. Combat is split
 * across calculateCombatDamage, calculateDamageToPlayer and triggerEndOfDamageStep, and
 * recordResults updates the win counters after each game. These methods share the p1, p2, active,
 * opponent and isSim fields, so the combat helpers must run while active is the player whose turn
 * it is.
 */
namespace mtg2
{
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using Newtonsoft.Json.Linq;
	using Newtonsoft.Json;
	using mtg3;
	using mtg2.stats;
	using GameEngineMTG;

	public class Game4Shard
	{
		/// <summary>
		/// Static, so every instance shares one generator; it drives the goldfish draw, the order
		/// of the spending phases and the random creature deaths.
		/// </summary>
		public static Random rnd = new Random();
		internal string indent = "\t\t";

		/// <summary>
		/// This collection represents the number of turns each game can last.
		/// Why integers?  Aren't turns basically continuous?
		/// </summary>
		public static PMFTurnPicker turnPicker = null;

		public bool isSim = false; //if a copy was made to speculate future outcome
		public Player p1;
		public Player p2;
		public Player active;
		public Player opponent;

		/// <summary>
		/// The GoesFirst counters only count wins where the winner was also the player who went
		/// first that game.
		/// </summary>
		public int p1Wins = 0;
		public int p1WinsGoesFirst=0;
		public int p2Wins = 0;
		public int p2WinsGoesFirst=0;

		public int drawGame = 0;
		/// <summary>
		/// Both lists are rebuilt at the start of each game, and the list of the active player is
		/// run, with this game as argument, at the end of that player's turn.
		/// </summary>
		public List<DelayedAction> p1EndOfTurnActions;
		public List<DelayedAction> p2EndOfTurnActions;

		/// <summary>
		/// True when no second deck is given; then p2 never begins a game, active stays p1 every
		/// turn, and p1 always goes first.
		/// </summary>
		private bool singlePlayerGame = true;

		public Game4Shard(bool simulation)
		{
			active = p1;
			opponent = p2;
			isSim = simulation;
		}

		public static void Main(string[] args)
		{
		}

		/// <summary>
		/// This variables is used by unit test to disable console colors which throw unit test exceptions.
		/// (The other option is removing them all)
		/// </summary>
		public static bool logExists = true;
		public static void color(ConsoleColor color, string s)
		{
			if(logExists)			
				Console.ForegroundColor = color;
			Console.Write(s);
		}
		public static void colorLN(ConsoleColor color, string s)
		{
			if (logExists)
				Console.ForegroundColor = color;
			Console.WriteLine(s);
		}

		public double p1Drops;
		public double p1Curve;
		public double p1Damage;
		public double p1ColorScrew;
		public bool logDetails;
		public bool logResults;
		public bool logStats;
		public bool showGraph;
		public Deck deck1;
		public Deck deck2;
		internal Game4Shard game;
		public bool ignoreColors;
		public int turns_to_play;

		/// <summary>
		/// Without simCombat no attacks are made, so games normally run to their sampled length.
		/// The returned text names the deck with the higher win percentage.
		/// </summary>
		public virtual string playGame(bool simCombat, Game4Shard game, int numGames, int turns_to_play, Deck d1, Deck d2, Player.AttackType p1AttackMode, Player.AttackType p2AttackMode)
		{
			// The picker is built from the turn count as passed in, before the two-player
			// adjustment below, and every game samples its length from it.
			turnPicker = getTurnPickerFromNumTurns(turns_to_play);
			
			singlePlayerGame = true;
			if(d2!=null){
				singlePlayerGame = false;
				turns_to_play *= 2;
			}
			if(d2!=null){
				singlePlayerGame = false;
				turns_to_play *= 2;
			}
			logExists = logStats = logResults = logDetails = false;
			p1 = new Player();
			p1.isPlayer1 = true;
			p1.defaultAttack = p1AttackMode;
			p1.defaultBlock = Player.BlockType.LETHAL_PILE;

			p2 = new Player();
			p2.defaultAttack = p2AttackMode;
			p2.defaultBlock = Player.BlockType.LETHAL_PILE;

			// initPlayers is called on the game argument, so each player's curGame is that object,
			// which need not be this instance.
			game.initPlayers(p1, p2);

			active = p1;
			opponent = p2;
			int numMulligans=0;
			int theirNumMulligans =0;
			p1Wins = 0;
			p1WinsGoesFirst = 0;
			p2Wins = 0;
			p2WinsGoesFirst = 0;

			drawGame = 0;
			bool p1First;
			bool logIsActive = false;
			deck1 = d1;
			deck2 = d2;
			
			for (int gameLoop = 1; gameLoop <= numGames; gameLoop++)
			{
				p1EndOfTurnActions = new List<DelayedAction>();
				p2EndOfTurnActions = new List<DelayedAction>();
				// logIsActive becomes true only on the last iteration; after the loop it gates the
				// mulligan percentages and the creature/land ratio in the summary.
				if (gameLoop == numGames)
				{
					logIsActive = true;
				}
				// The color coverage is built once per deck and reused by later games and later
				// calls.
				if (deck1.ccc == null)
					deck1.ccc = new ColorCoverage(deck1.cards);
				p1.deckColorCoverage = deck1.ccc;
				MulliganDeciderToken mulliganInfo = p1.beginGame(deck1, 2, false);
				p1.mulligans += mulliganInfo.numMulligans;
				numMulligans += mulliganInfo.numMulligans;
				p1.Life = Constants.Game.Rules.PlayerStartingLife;

				if (!singlePlayerGame)
				{
					MulliganDeciderToken mulliganToken = p2.beginGame(deck2, 2, false);
					theirNumMulligans += mulliganToken.numMulligans;
				}
				// p2's life is reset even in a single-player run so the turn loop's p2.Life > 0
				// test keeps holding.
				p2.Life = Constants.Game.Rules.PlayerStartingLife;

				// With two decks, p1 goes first in odd games: for 10 games that is games 1, 3, 5,
				// 7 and 9.
				if (singlePlayerGame || (gameLoop % 2 != 0))
				{
					active = p1;
					opponent = p2;
					p1First = true;
				}
				else
				{
					active = p2;
					opponent = p1;
					p1First = false;
				}

				if (logDetails)
					colorLN(ConsoleColor.Blue, "*****************************************************************************************");

				int turn_at_which_win_decided = 0;

				// Each game gets its own length sampled from the picker; the loop counts
				// half-turns when two players alternate, and stops once a player is dead.
				this.turns_to_play = turnPicker.getSample(0);
				
				for (int turnLoops = 1; turnLoops <= this.turns_to_play && p1.Life > 0 && p2.Life > 0; turnLoops++)
				{

					// Holds the last loop index that ran, which recordResults uses as the turn the
					// game ended on.
					turn_at_which_win_decided = turnLoops;
					active.myTurns++;

					if (logDetails)
					{
						if (!active.isPlayer1)
							Console.Write(indent);
						Console.WriteLine(indent + "=====  TURN: " + turnLoops + "  ========================================================================================");
						active.printSummary();
					}

					active.board.untapAll();
					active.board.removeSummonSickAll();
					
					active.landsPlayedThisTurn = 0;
					// Only the very first turn may skip the draw. With two players turnLoops 1 is
					// the first player's opening turn, so the second player already draws on its
					// first turn (turnLoops 2); a goldfish player draws on turn 1 with a 50%
					// chance.
					if (turnLoops > 1 || (singlePlayerGame && rnd.NextDouble() < .5)) //goldfish player draw extra every other turn
					{
						active.hand.drawFrom(active.library, Constants.Game.Rules.DefaultDrawEachTurnCardCount);
						if (active.hand.cardsDrawn != null && active.hand.cardsDrawn.Count > 0)
						{
							// Only the first card drawn this turn is marked and recorded in the
							// deck stats.
							active.hand.cardsDrawn[0].wasDrawnInGame = true;
							active.deckStats.recordCardWasDrawn(active.hand.cardsDrawn[0], active.myTurns);
							if (logDetails)
								active.printPhase("DRAW: " + active.hand.cardsDrawn[0].Nick, true);
						}
					}
					LandPlayInfo landPlayInfo_NORMAL_LAND = active.landPlayDecider.playLand(active); //always scans for land to play

					if (landPlayInfo_NORMAL_LAND.landJustPlayed != null)
					{
						active.landsPlayedThisTurn++;
					}
					if (logDetails)
						active.printBoard("PHASE Main :", true);

					List<Card> sorted_mana_producers = landPlayInfo_NORMAL_LAND.sortedManaProducers;

					Player.FakeResources fake_resources = new Player.FakeResources();
					active.regenFakeResources(fake_resources);

					// maxCMC is the mana budget for the whole turn; the same variable is passed by
					// ref to every spending step, so whatever one step leaves is what the next can
					// use.
					int max_playable_cmc = landPlayInfo_NORMAL_LAND.maxCMC;
					active.stats.sumPossibleMana += max_playable_cmc;

					active.hand.sortByCMC();

					// Any card played here is listed, and a non-empty list only triggers the
					// second board printout.
					List<Card> plays_made = active.playAMAP(turnLoops, sorted_mana_producers, ref max_playable_cmc, landPlayInfo_NORMAL_LAND);
					bool second_stage_needed = false;
					if (plays_made.Count != 0)
					{
						second_stage_needed = true;
						if (logDetails)
						{
							String l = "";
							foreach (Card q in plays_made)
							{
								l += q.Nick + "  ";
							}
							active.printBoard("PHASE Second :  (" + l + ")", true);
						}
					}

					//*******************************************************************
					// ATTACK
					//*******************************************************************


					if (simCombat)
					{
						isSim = true; //this prevents the recording of sim game stats.
						simBigResult sim_results = new simBigResult(this);
						// isSim is cleared again before the real combat so that attackers,
						// blockers and damage declared next are recorded in the stats.
						sim_results.runSim();
						isSim = false;
						active.declarAttackers(sim_results);
						// Blockers must be declared before damage: calculateCombatDamage reads
						// each attacker's listOfBlockers and calculateDamageToPlayer skips
						// attackers marked as blocked.
						Player.declareBlockers2(active, opponent);
						calculateCombatDamage();
						int goToOpponent = calculateDamageToPlayer();
						if (goToOpponent > 0)
						{
							if (logDetails)
								opponent.printDamageTaken(goToOpponent);

							// Life is reduced before the end-of-damage step, so a lethal hit ends
							// the turn loop at its next check.
							opponent.reduceLife(goToOpponent);
							
							if(!isSim)
								active.stats.sumDamageToOpponent += goToOpponent;
						}
						// Run with sim false, so cards that died are moved from board to graveyard
						// for the active player first, then the opponent.
						CardDiedStat active_CDS = triggerEndOfDamageStep(active);
						CardDiedStat opponent_CDS = triggerEndOfDamageStep(opponent);
						int cardsDiedThisCombatOnActive = active_CDS.cardsLost;
						int cardsDiedThisCombatOnOpponent = opponent_CDS.cardsLost;
					}

					//*******************************************************************
					// END ATTACK
					//*******************************************************************

					//The order of these play phases is random.  Choose whichever order you prefer to test.

					if (rnd.NextDouble() < .5)
					{
						// Both orders spend from the same ref budget, so whichever step runs first
						// gets first claim on the remaining mana.
						active.flashbackAMAP(sorted_mana_producers, ref max_playable_cmc);
						active.sinkAMAP(sorted_mana_producers, ref max_playable_cmc);
						active.cycleAMAP(sorted_mana_producers, ref max_playable_cmc);
					}
					else
					{
						active.sinkAMAP(sorted_mana_producers, ref max_playable_cmc);
						active.flashbackAMAP(sorted_mana_producers, ref max_playable_cmc);
						active.cycleAMAP(sorted_mana_producers, ref max_playable_cmc);
					}

					//Play the last land, if it has not been played.
					if (active.landsPlayedThisTurn < 1)
					{
						// The first land in hand is played here unless it is a Cycler that wants
						// to cycle; one land per turn.
						for (int i = 0; i < active.hand.cards.Count; i++)
						{
							Card h = active.hand.cards[i];
							if (h.isLand)//Land End of Turn Check : Last Call to Drop Lands
							{
								bool play_this_land = true;
								if (h.IsA("Cycler"))
								{
									if (h.wantToCycle())
										play_this_land = false;
								}
								if (play_this_land)
								{
									active.hand.cards.Remove(h);
									if (h is Generated_Card_Permanent_Land)
									{
										((Generated_Card_Permanent_Land)h).ETB(active);
									}
									else
									{
										active.board.cards.Add(h);
									}
									break;
								}
							}
						}
					}
					//Find creatures that should die from mana drains
					List<Card> creatures_that_die = new List<Card>();
					foreach (Card q in active.board.cards)
					{
						// Each creature dies with chance 1 / (0.9 + turnLoops): about 0.53 on turn
						// 1 and about 0.20 on turn 4.
						if (q.isCreature && (rnd.NextDouble() < (1 / (.9 + turnLoops))))
						{
							creatures_that_die.Add(q);
						}
					}
					//Kill em off
					foreach (Card card_that_died in creatures_that_die)
					{
						active.board.cards.Remove(card_that_died);
						active.grave.cards.Add(card_that_died);
						if (logDetails)
							active.printBoard("CREATURE DIED: (" + card_that_died.Nick + ")", true);
					}
					creatures_that_die.Clear();

					// The active player's delayed actions run at the end of its turn.
					foreach (DelayedAction a in (active == p1 ? p1EndOfTurnActions : p2EndOfTurnActions))
					{
						// Each action receives this game instance.
						a(this);
					}

					if (simCombat)
					{
						// Cleanup runs only when combat was simulated.
						active.triggerCleanup();
						opponent.triggerCleanup();
					}

					// In a single-player run active stays p1, so turnLoops counts p1's turns only.
					if (!singlePlayerGame)
					{
						Player temp = active;
						active = opponent;
						opponent = temp;
					}

				}
				if (logDetails)
					colorLN(ConsoleColor.Blue, "===============================================================================================");
				recordResults(this, turn_at_which_win_decided, p1First);
				if (logDetails)
					printResults(this, turn_at_which_win_decided);
				if (logDetails)
					colorLN(ConsoleColor.Blue, "*********************************************************************************************");

				// Per-game stats are folded into cumulative stats here, and only for p2 when it
				// actually played.
				p1.stats.gameLength=p1.myTurns;
				p1.cumulativeStats.accumulateStats(p1.stats);

				if (!singlePlayerGame)
				{
					p2.stats.gameLength = p2.myTurns;
					p2.cumulativeStats.accumulateStats(p2.stats);
				}				

				// The mulligan decider learns from this game's mulligan outcome paired with p1's
				// Drops.
				deck1.mulliganDecider.learn(mulliganInfo, p1.stats.Drops);
			}

			// With numGames 0 the loop never runs and these float divisions give NaN rather than
			// throwing.
			float draw_fraction = drawGame / (float)numGames;
			float p1_percent = ((float)p1Wins / numGames) * 100;
			float p2_percent = ((float)p2Wins / numGames) * 100;
			// Doubled because each player goes first in about half the games: 10 games with 3 wins
			// on the play gives 3 / 10 * 100 * 2 = 60%.
			float p1_goesfirst_percent = ((float)p1WinsGoesFirst / numGames) * 100 * 2;
			float p2_goesfirst_percent = ((float)p2WinsGoesFirst / numGames) * 100 * 2;
			if (logStats)
			{
				if (logResults)
					Console.WriteLine();
				if (logResults)
					Console.WriteLine();
				if (logResults)
					Console.WriteLine();
				if (logResults)
					Console.WriteLine("================++++++++" + p1.defaultAttack + " / " + p1.defaultBlock + "++++++++================");
				if (logResults)
					Console.Write("Player 1 STATS: ");
				float mulligans = 0;
				float theirMulligans = 0;

				if (logIsActive)
				{
					// Total mulligans per 100 games, rounded to a whole number: 3 mulligans in 20
					// games gives 15.
					mulligans = (float)(Math.Round((double)(((float)numMulligans / numGames) * 100)));
					theirMulligans = (float)(Math.Round((double)(((float)theirNumMulligans / numGames) * 100)));
				}

				p1.deckStats.sumDeckManaCosts();
				// Math.Round(x * 10) / 10 keeps one decimal: 66.666 prints as 66.7.
				Console.Write("PLAY1 " + p1.deckStats.colorSummary.colorPieToString() + " " + (Math.Round(p1_percent * 10) / 10) + "% (On play " + Math.Round(p1_goesfirst_percent * 10) / 10 + "%) ");
				Console.Write("Mull " + mulligans + "% \t");
				p1.stats.dumpStats(numGames, p1Wins);
				if (logIsActive) 
				{
					Console.Write(" " + deck1.printCreatureLandRatio()); 
				}
				Console.Write("\t\t"); p1.deckStats.printColor();
				Console.WriteLine();
				if (logResults)
					p1.deckStats.printAllCardStats();

				if (!singlePlayerGame)
				{
					if (logResults)
						Console.WriteLine("-------------------------------------------------");
					if (logResults)
						Console.WriteLine("--------------------" + p2.defaultAttack + " / " + p2.defaultBlock + "-----------------------");
					if (logResults)
						Console.Write("Player 2 STATS: ");

					p2.deckStats.sumDeckManaCosts();
					Console.Write("PLAY2 " + p2.deckStats.colorSummary.colorPieToString() + " " + (Math.Round(p2_percent * 10) / 10) + "% (on play " + Math.Round(p2_goesfirst_percent * 10) / 10 + "%) ");
					Console.Write("Mull " + theirMulligans + "% \t");
					p2.stats.dumpStats(numGames, p2Wins);
					if (logIsActive)
					{
						Console.Write(" " + deck2.printCreatureLandRatio()); 
					}
					Console.Write("\t\t");
					p2.deckStats.printColor();
					Console.WriteLine();
					if (logResults)
						p2.deckStats.printAllCardStats();

					if(logResults)
						Console.WriteLine();
					if (logResults)
						Console.WriteLine("================++++++++++++++++================");
				}

				if (logIsActive)
				{
					Console.WriteLine("----------------------------------------------");
				}
				else
				{
					Console.WriteLine("P1 Win Percent " + p1.deckStats.colorSummary.colorPieToString() + " " + p1_percent);
				}
			}

			//store results so AI can learn from others
			deck1.cumulativeStats = new ManaStat(p1.cumulativeStats);
			// Recorded even when stats logging is off, so later callers can compare decks.
			deck1.sumWinPercent = p1_percent;

			// The GamesPlayed check keeps these per-game averages from dividing by zero.
			if (p1.cumulativeStats.GamesPlayed > 0)
			{
				p1Drops = p1.cumulativeStats.Drops / p1.cumulativeStats.GamesPlayed;
				p1Curve = p1.cumulativeStats.ManaPercent;
				p1Damage = p1.cumulativeStats.sumDamageToOpponent/p1.cumulativeStats.GamesPlayed;

				if (p1.cumulativeStats.gameLength > 0)
					p1ColorScrew = p1.cumulativeStats.turnsColorScrewed/p1.cumulativeStats.gameLength;
			}

			// A single-player run returns before deck2 is touched, since it is null in that case.
			if (singlePlayerGame)
				return "deck 1 wins P1 Drops: " + p1.stats.Drops + "\n >> ";

			deck2.sumWinPercent = p2_percent;

			// Equal win percentages fall through to the deck 2 message.
			if (p1_percent > p2_percent)
				return "deck 1 wins P1 Drops: " + p1.stats.Drops + "\n >> ";
			return "deck 2 wins P1 Drops: " + p1.stats.Drops + "\n >> ";
		}

		public virtual void printGraph(float percent, String name)
		{
			// The bar is capped at 175 characters; the printed number is the rounded percent
			// without the cap.
			int intPercent = (int)(Math.Round(percent));
			if (intPercent > 175)
				intPercent = 175;
			Console.Write(name + "\t" + Math.Round(percent) + "\t");
			for (int i = 1; i <= intPercent; i++)
			{
				Console.Write("|");
			}
			Console.WriteLine();
		}
		public virtual int calculateDamageToPlayer()
		{
			// Sums the power of the active player's unblocked attackers, recording each one's
			// share in the deck stats outside simulations.
			int oppLoss = 0;
			foreach (Card a in active.board.cards)
			{
				if (a._Attacking && !a._isBlocked)
				{
					int damageForPlayer = a.Power;
					oppLoss += damageForPlayer;
					
					if (!isSim)
						active.deckStats.recordSinglePlayerDamage(a, damageForPlayer);
				}
			}

			return oppLoss;
		}

		public virtual void nextPlayer()
		{
			// Whatever the current state, this always leaves p2 active and p1 as opponent.
			Player temp = active;
			Player opp = p1;
			active = p2;
			opponent = p1;
		}

		public virtual void initPlayers(Player p1, Player p2)
		{
			// Both players start at the rules' starting life and are bound to this game through
			// curGame.
			p1.Life = Constants.Game.Rules.PlayerStartingLife;
			p1.name = "ELF";
			p1.curGame = this;
			p2.Life = Constants.Game.Rules.PlayerStartingLife;
			p2.name = "RED";
			p2.curGame = this;
		}

		public virtual void printResults(Game4Shard game, int lastTurn)
		{
			// A player at or below 0 life counts as dead; the four checks cover each combination
			// of the two life totals.
			Console.WriteLine(p1.name + " life: " + game.p1.LifeTotal + " *vs* " + p2.name + " life: " + game.p2.LifeTotal);
			if (game.p1.LifeTotal > 0 && game.p2.LifeTotal <= 0)
				Console.WriteLine(p1.name + " PLAYER 1 WINS");
			if (game.p1.LifeTotal <= 0 && game.p2.LifeTotal > 0)
				Console.WriteLine(p2.name + " PLAYER 2 WINS");
			if (game.p1.LifeTotal <= 0 && game.p2.LifeTotal <= 0)
				Console.WriteLine("BOTH LOST");
			if (game.p1.LifeTotal > 0 && game.p2.LifeTotal > 0)
				Console.WriteLine("TIED = DRAW");
		}

		public virtual void recordResults(Game4Shard game, int lastTurn, bool p1PlayedFirst)
		{
			// Simulated games return before any counter or stat changes.
			if (isSim)
				return;

			p1.deckStats.recordAllStats();
			p2.deckStats.recordAllStats();
			// Both players at or below 0 counts as a draw, as does both still alive at the end.
			// The last turn played is added to p1's TurnsToKill for a p1 win or a timeout.
			if (game.p1.LifeTotal > 0 && game.p2.LifeTotal <= 0)
			{
				game.p1Wins += 1;
				p1.stats.TurnsToKill = p1.stats.TurnsToKill + lastTurn;

				if (p1PlayedFirst == true)
					game.p1WinsGoesFirst++;
			}
			if (game.p1.LifeTotal <= 0 && game.p2.LifeTotal > 0)
			{
				game.p2Wins += 1;
				p2.stats.TurnsToKill = p2.stats.TurnsToKill + lastTurn;

				if (p1PlayedFirst == false)
					game.p2WinsGoesFirst++;
			}
			if (game.p1.LifeTotal <= 0 && game.p2.LifeTotal <= 0)
				game.drawGame += 1;
			if (game.p1.LifeTotal > 0 && game.p2.LifeTotal > 0)
			{
				game.drawGame += 1;
				p1.stats.TurnsToKill = p1.stats.TurnsToKill + lastTurn;
			}
		}

		/// <returns>Cards that were destroyed</returns>
		public virtual CardDiedStat triggerEndOfDamageStep(Player p)
		{
			// The one-argument form always moves dead cards to the graveyard.
			return triggerEndOfDamageStep(p, false);
		}

		public virtual CardDiedStat triggerEndOfDamageStep(Player p, bool sim)
		{			
			// With sim true, dead cards are counted but stay on the board. Tokens are moved to the
			// graveyard like any other card.
			int diedCount=0;			
			int manaSpent = 0;

			//needed in case we change the list mid-iteration
			foreach (Card c in p.board.cards.ToList())
			{
				if (c.checkDidThisDie())
				{
					if (!sim)
					{
						p.board.cards.Remove(c);
						p.grave.cards.Add(c);
					}
					diedCount++;
					
					// manaSpent adds each dead card's full cost, colored and generic together, as
					// given by maxGeneric.
					if (c.cost != null)
						manaSpent += c.cost.maxGeneric();
				}
			}

			return new CardDiedStat() { cardsLost=diedCount, manaSpent= manaSpent};
		}

		public virtual void calculateCombatDamage()
		{
			//not counting first strike, just reporting damage dealt
			List<Card> attackers = Player.getAttackers(active);
			// Returns early when the active player has no attackers.
			if (attackers == null || attackers.Count == 0)
				return;
			//ATTACKER            
			foreach (Card attacker in attackers)
			{
				// Damage goes to blockers in list order. For an attacker of power 5 with no damage
				// assigned yet and blockers of toughness 2 and 4, the first takes 2, leaving 3;
				// the second has toughness 4 > 3 but is last, so it takes 3. A non-last blocker
				// whose toughness exceeds the leftover is skipped and its damage goes to later
				// blockers.
				if (attacker.listOfBlockers != null && attacker.listOfBlockers.Count > 0)
				{
					int count = 0; //blockers = 1 2 3,  count=1 2 3
					foreach (Card myBlocker in attacker.listOfBlockers)
					{
						count++;
						// Every blocker also adds its own power to the attacker's damage taken;
						// whether anything died is checked later by checkDidThisDie.
						attacker._damageTaken += myBlocker.Power; //increment as each blocker finds this .damageTaken is reset to 0 at end_turn
						myBlocker._damageAssigned += myBlocker.Power;

						int blockerDamageLeftOver = attacker.Power - attacker._damageAssigned;			//"ordering of the set of blockers"
						if (blockerDamageLeftOver >= 1)
						{
							if (myBlocker.Toughness > blockerDamageLeftOver)
							{
								if (count < attacker.listOfBlockers.Count)
									continue;
							}

							int blockerDamageAccepted = myBlocker.Toughness;
							if (blockerDamageAccepted > blockerDamageLeftOver)
								blockerDamageAccepted = blockerDamageLeftOver;
							myBlocker._damageTaken += blockerDamageAccepted;
							attacker._damageAssigned += blockerDamageAccepted;

							if (!isSim)
							{
								active.deckStats.recordSingleCombatDamage(attacker.name, blockerDamageAccepted);
								active.stats.sumCombatDamageDealt += blockerDamageAccepted;							
							}

							if (!isSim)
							{
								opponent.deckStats.recordSingleCombatDefense(myBlocker.name, blockerDamageAccepted);
								opponent.stats.sumCombatDamageAbsorbed += blockerDamageAccepted;
							}
						}
					}
				}
			}
		}

		public PMFTurnPicker getTurnPickerFromNumTurns(int N)
		{
			// Builds turns 3 through 2N - 3, each weighted 1, with the middle one raised to 2. For
			// N = 5 that is turns 3 to 7 with turn 5 doubled; the middle index (2N - 5) / 2 is
			// always turn N. N must be at least 3 so the array size is positive.
			int numChoices = 2 * N - 3 - 3 + 1;
			int[] turns = new int[numChoices];
			int[] weights = new int[numChoices];
			for (int i = 0; i < numChoices; i++)
			{
				turns[i] = 3 + i;
				weights[i] = 1;
			}
			weights[numChoices / 2]++;
			return new PMFTurnPicker(turns, weights);
		}
	}
}
