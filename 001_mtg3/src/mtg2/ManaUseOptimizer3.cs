/*
 * Searches for a better deck by simulated play and random mutation. Each optimize call runs until
 * elapsed time reaches next_return/num_returns of the budget state.t seconds; each step either
 * perturbs the deck at random with probability T, or plays the deck against a perturbed copy until
 * a normal-approximation test separates their mean scores or both reach game targets, keeping the
 * higher mean. Scores accumulate in each deck's dpr through play_single_game, and the shared state
 * carries counters, perf cache and stopwatch between calls.
 */
using System;
using System.Linq;
using System.Diagnostics;
namespace mtg2
{
	public class ManaUseOptimizer3
	{
		#region members
		/************************************************************************
		** For selecting the random element of the array
		************************************************************************/
		public static System.Random rnd = new System.Random();
		/// <summary>
		/// One Game4Shard reused for every simulated game; play_single_game clears the previous
		/// game's stats before each game.
		/// </summary>
		private mtg2.Game4Shard cached_mtg2Game;
		public int count;
		public bool fastCacheInitialized;

		/// <summary>
		/// play_single_game reads this, so it must be set by optimize first.
		/// </summary>
		private GameEngineMTG.ManaUseOptimizerState myState;
		#endregion
		#region methods

		public ManaUseOptimizer3(){}

		public void initFastCache(){
			cached_mtg2Game = new mtg2.Game4Shard(false);
			this.fastCacheInitialized = true;
		}

		public Deck optimize(Deck deck, GameEngineMTG.ManaUseOptimizerState state) {
			double percent_t;
			// S and R decay exponentially over the budget: with R_hurry_up h, S runs from 0.285·h
			// at the start to S_noise (0.0045) once t has fully elapsed, and R from 0.570·h to the
			// same floor.
			double init_S = 0.285;
			double S_noise = 0.0045;
			double wolframK = -1.0 * Math.Log (init_S/S_noise);
			double init_R = 0.570;
			double wolframJ = -1.0 * Math.Log (init_R/S_noise);
			try {
				initFastCache ();
				myState = state;

				if (!state.formula_curve && !state.formula_drops && !state.formula_player_damage) {
					state.formula_curve = true;
					state.formula_drops = true;
					state.formula_player_damage = true;
				}
				deck.backupCards ();	// this is for decks built from backup parsed from .dek file
				if (deck.totalCardCount () < state.playsize) {
					state.initGuidStuff(deck);
					state.initFirstDpr(deck);
					System.Console.WriteLine("deck isn't big enough");
					return deck;
				}
				if (null == deck.dpr && deck.cards.Count >= state.playsize) {
					state.initGuidStuff(deck);
					state.initFirstDpr(deck);
					System.Console.WriteLine("nothing to optimize here - we have a full deck");
					return deck;
				}
				// The main deck is filled to playsize with random sideboard cards before the first
				// record is made.
				if (deck.cards.Count < state.playsize) {	// this is the normal case
					state.initGuidStuff(deck);
					state.mulliganDecider = new GameEngineMTG.MulliganDecider(deck);
					init_main_deck_to_size(deck, state.playsize);
					state.initFirstDpr(deck);
					deck.numberLands = deck.countLands();
				}

				if (-1 == state.t) {
					throw new ArgumentOutOfRangeException("this is no longer supported");
				}
				else {
					bool IsBeingRandom = true;

					// Created on the first call of a run and kept across calls; only the last
					// return stops and discards it.
					if (state.stopwatch == null && -1 != state.t) {
						state.stopwatch = new Stopwatch();
						state.stopwatch.Start();		
					}
					state.next_return ++;
					// Fraction of the budget at which this call returns: with num_returns 4, the
					// third call sets next_return to 3 and stops once 75% of t has passed.
					double wall_v = (double)state.next_return/state.num_returns;

					int times_we_checked_T = 0;
					while (IsBeingRandom) {
						times_we_checked_T ++;

						// now recalculating S and R variables 
						wolframK = -1.0 * Math.Log (init_S*state.R_hurry_up/S_noise);
						wolframJ = -1.0 * Math.Log (init_R*state.R_hurry_up/S_noise);
						percent_t = calc_percent_t(state.stopwatch, state.t);
						state.S = init_S * Math.Exp(percent_t * wolframK)*state.R_hurry_up;
						state.R = init_R * Math.Exp(percent_t * wolframJ)*state.R_hurry_up;
						// T is the chance of a purely random step; with B 0.5, S 0.285 and R 0.570
						// it is 0.1775/0.6075 ≈ 0.29, and it turns negative as R falls, then is
						// clamped to 0.
						state.T = (state.B * state.S + state.R - 0.5 * state.B - state.S) / (state.B * state.S + 1 - 0.5 * state.B - state.S);

						// Now decide if we're going random again
						if (state.T > 0.0) {
							// A random step perturbs the deck without evaluating it; this branch
							// stops only once the full budget has elapsed, not at wall_v.
							if ((rnd.Next (0, int.MaxValue) / (double)int.MaxValue) < state.T) {	// so, T/1 is the
																		// probability that we're gonna be being random
								state.perturbDeck (deck);
								count++;
								percent_t = calc_percent_t(state.stopwatch, state.t);
								if (percent_t >= 1.0) {
									IsBeingRandom = false;
								}
								// While max_N is still small, each random step shrinks R_hurry_up,
								// lowering S, R and so T faster.
								if (state.max_N < 5) {
									state.R_hurry_up = state.R_hurry_up * 0.999994;
								}
								continue;
							}
						}
						else {
							state.T = 0.0;
						}

						mtg2.Deck original_deck = deck;
						mtg2.Deck oponent_deck = original_deck.deepCopy();
						state.perturbDeck(oponent_deck);
						int original_deck_target_number = state.max_N;
						int oponent_deck_target_number = state.max_N;
						bool did_original_deck_win = false;

						// if this current deck is the winning deck, there is no reason to keep playing as much as with its challenger
						if (original_deck.dpr.N >= state.max_N) {
							original_deck_target_number++;
						}
						if (oponent_deck.dpr.N >= state.max_N) {
							oponent_deck_target_number++;
						}
						double p_win = 0.5;
						double wall = 0.5;
						play_single_game(original_deck, state.gameLen);
						play_single_game(oponent_deck, state.gameLen);
						state.num_games +=2;
						while (!did_original_deck_win) {

							// minimum_N is half the integer square root of max_N, at least 2:
							// max_N 100 gives 5, max_N 30 gives 2.
							int minimum_N = (int)Math.Sqrt (state.max_N);
							minimum_N /= 2;
							if (minimum_N < 2) {
								minimum_N = 2;
							}
							if ((original_deck.dpr.N >= minimum_N) &&
							    (oponent_deck.dpr.N >= minimum_N)) {


								// wall rises toward 1 as S decays, from 0.715 at the start to
								// about 0.9955 at the end, so later comparisons demand more
								// confidence.
								wall = (1.0 - state.S);
								double p_value_mean_varience = (original_deck.mean_score() 
									- oponent_deck.mean_score());
								double p_value_std_error = (original_deck.variance_of_score() * 
									original_deck.dpr.N);
								p_value_std_error += (oponent_deck.variance_of_score()* 
									oponent_deck.dpr.N);
								// The two score variances are pooled, weighted by game counts,
								// then divided by each deck's count to give the variance of the
								// difference of means.
								double N_s = ((double)original_deck.dpr.N + 
									oponent_deck.dpr.N);
								p_value_std_error /= N_s;

								double variance = p_value_std_error / original_deck.dpr.N 
									+ p_value_std_error / 
									oponent_deck.dpr.N;
								if (0.0 == variance) {
									// this problem was caused by there being 
									//  no drops
									//   - the sums of variance were both zero
									p_win = 0.999999999;
								}
								else {
									double local_d = Math.Pow (variance, 0.5);
									// p_win is folded to at least 0.5 below, so it measures
									// confidence that the means differ in either direction; a
									// difference of 2 with variance 1 gives Phi(2) ≈ 0.977.
									p_win = Phi (p_value_mean_varience/local_d);
								}
								if (p_win < 0.5) {
									p_win = 1.0 - p_win;
								}
								if (p_win > wall) {
									// Set on a significant difference whichever deck is ahead;
									// which deck is kept is decided after the loop.
									did_original_deck_win = true;
									break;
								}

								if ((oponent_deck.dpr.N >= oponent_deck_target_number) &&
								    (original_deck.dpr.N >= original_deck_target_number)) {
									break;
								}
							}
							// The challenger plays next if it has fewer games or the original has
							// reached its target; otherwise the original plays one more while
							// below its own target.
							if (oponent_deck.dpr.N < oponent_deck_target_number) {
								if ((oponent_deck.dpr.N < original_deck.dpr.N) ||
								    (original_deck.dpr.N == original_deck_target_number)) {
									play_single_game(oponent_deck, state.gameLen);
									state.num_games++;
									continue;
								}
							}
							if (original_deck.dpr.N < original_deck_target_number) {
								play_single_game(original_deck, state.gameLen);
								state.num_games++;
							}

							continue;
						}
						original_deck.storeDeckPerf(state);
						oponent_deck.storeDeckPerf(state);
						double A_a = 0.0075; // 0.001  for 10,000 s // 0.0075 works for 1,000,000 s
						double A_s = A_a/50.0;
						// Undecided: outside random phases max_N grows by one, and B moves toward
						// 1 − p_win (B 0.5 with p_win 0.6 becomes 0.49925) before being set to
						// B_slow; decided: both B values decay toward 0.
						if (!did_original_deck_win) {
							if (state.T <= 0.0) {
								state.max_N++;
							}
							if (!Double.IsNaN(p_win)) {
								state.B = A_a * (1.0 - p_win) + (1.0 -A_a)* state.B;
								state.B_slow = A_s * (1.0 - p_win) + (1.0 -A_s)* state.B_slow;
							}
							if (state.T <= 0.0) {
								state.B = state.B_slow;
							}
						}
						else {
							state.B = (1.0 -A_a) * state.B;
							state.B_slow = (1.0 -A_s) * state.B_slow;
						}

						if (state.start_max_N == state.max_N) {
							state.R_hurry_up = state.R_hurry_up * 0.999995;
						}
						if (oponent_deck.mean_score() > original_deck.mean_score()) {
							deck = oponent_deck;
						}
						count++;
						// wrap_it_up brings the best cached deck up to max_N games, then deck.dpr
						// is refreshed with the cached copy for its guid.
						wrap_it_up(deck, state);
						deck.dpr = state.perfCache.copyOfDprFromGuid(deck.dpr.guid);
						percent_t = calc_percent_t(state.stopwatch, state.t);
						if (percent_t >= wall_v) {
							IsBeingRandom = false;
						}
					}
				}

				DateTime now_runs_endTime = System.DateTime.Now;
				wrap_it_up(deck, state);
				deck.dpr = state.perfCache.copyOfDprFromGuid(deck.dpr.guid);

				// at the end of the last return
				if (state.next_return == state.num_returns) {
					GameEngineMTG.DeckPerfRecord copy = state.perfCache.copyOfBestDpr();
					state.restoreDeckFromDpr(deck, copy);
					state.stopwatch.Stop();
					state.stopwatch = null;
				}

				DateTime endTime = System.DateTime.Now;
			}
			catch (Exception e) {
				System.Console.WriteLine("MUO3 Exception in Optimize " + e.ToString());
				throw;
			}
			return deck;
		}

		public double calc_percent_t(System.Diagnostics.Stopwatch stopwatch, int t) {
			// Elapsed seconds over the budget: 30,000 ms with t 60 gives 0.5; a t of 0 gives
			// infinity or NaN rather than an exception.
			return (stopwatch.ElapsedMilliseconds/1000.0)/t;
			
		}

		public void play_single_game(Deck deck, int turns){
			if (!this.fastCacheInitialized) {
				this.initFastCache();
			}
			Game4Shard local_mtg2Game = cached_mtg2Game;
			if (local_mtg2Game.deck1 != null) {
				local_mtg2Game.deck1.clearSimpleStats ();
			}
			if (local_mtg2Game.p1 != null) {
				local_mtg2Game.p1.stats.clearSimpleStats ();
				local_mtg2Game.p1.deckStats.clearSimpleStats ();
			}

			local_mtg2Game.playGame (
				myState.formula_player_damage, 
				local_mtg2Game, 
				1, 
				turns, 
				deck, 
				myState.deckP2, 
				Player.AttackType.OPPORTUNIST, 
				Player.AttackType.OPPORTUNIST
			);

			double N = local_mtg2Game.p1Drops;
			
			double curve_val = local_mtg2Game.p1.stats.ManaPercent;
			double dmg = local_mtg2Game.p1Damage;
			double colorScrew = local_mtg2Game.p1ColorScrew;
			// The score combines drops N, damage and curve by the enabled flags: with all three, N
			// 4, damage 10 and curve 0.75 give ceil(30) = 30, and colour screw 0.2 with penalty
			// 0.5 cuts it to 27.
			double xi = 0;
			if (myState.formula_drops && !myState.formula_player_damage) {
				xi = xi + N;
			}
			if (myState.formula_player_damage && !myState.formula_drops) {
				xi = xi + dmg;
			}
			if (myState.formula_player_damage && myState.formula_drops) {
				xi = N * dmg;
			}
			if (myState.formula_curve) {
				if (myState.formula_drops && myState.formula_player_damage) {
					xi = (int)Math.Ceiling((double)curve_val * N * dmg);
				} else if (myState.formula_drops || myState.formula_player_damage) {
					xi = (int)Math.Ceiling((double)xi * curve_val);
				} else {
					xi = (int)Math.Ceiling((double)curve_val*100);
				}
			}
			if (!myState.formula_curve && !myState.formula_drops && !myState.formula_player_damage) {
				xi = (int)Math.Ceiling(curve_val*N*dmg);
			}
			xi = xi * (1 - colorScrew * myState.formula_colorGreedPenalty);

			deck.dpr.N++;	// runs
			// The sums are integers, so xi is truncated; sum_X2 squares xi before truncating.
			deck.dpr.sum_X += (int)xi;
			deck.dpr.sum_X2 += (int)(xi * xi);	// X square
			deck.dpr.drops += N;
			deck.dpr.damage += dmg;
			deck.dpr.curve += curve_val;
			deck.dpr.colorscrew += colorScrew;
		}

		/************************************************************************
		** Between runs, we want to put the result back into the state of the
		** deck with the best results.
		************************************************************************/
		public void wrap_it_up(Deck deck, GameEngineMTG.ManaUseOptimizerState state) {
			GameEngineMTG.DeckPerfRecord starting_deck_state = deck.dpr;
			if (deck.dpr.guid == null) {
				throw new ArgumentOutOfRangeException("debug me");
			}
			GameEngineMTG.DeckPerfRecord local_dpr = state.perfCache.copyOfBestDpr();
			state.restoreDeckFromDpr(deck, local_dpr);
			// The best cached deck is loaded and played until it has max_N games; if another
			// record overtakes it meanwhile, the loop switches to that one.
			while (local_dpr.N < state.max_N) {
				while (deck.dpr.N < state.max_N) {
					play_single_game(deck, state.gameLen);
					state.num_games++;
					deck.storeDeckPerf(state);
					GameEngineMTG.DeckPerfRecord dpr = state.perfCache.copyOfBestDpr();
					if (local_dpr.guid != dpr.guid) {
						break;
					}
				}
				local_dpr = state.perfCache.copyOfBestDpr();
				state.restoreDeckFromDpr(deck, local_dpr);
			}

			state.restoreDeckFromDpr(deck, starting_deck_state);
		}
		#endregion
		#region helpers
		private static void init_main_deck_to_size(Deck deck, int size) {
			while (deck.cards.Count < size) {
				// If the sideboard runs out first, Next(0, 0) returns 0 and indexing the empty
				// list throws.
				int random_index = rnd.Next (0, deck.sideboard.Count);
				Card card = deck.sideboard [random_index];
				deck.sideboard.RemoveAt (random_index);
				deck.cards.Add (card);
			}
		} // init_main_deck_to_size

		private static double Phi(double x) {
			// constants
			double a1 = 0.254829592;
			double a2 = -0.284496736;
			double a3 = 1.421413741;
			double a4 = -1.453152027;
			double a5 = 1.061405429;
			double p  = 0.3275911;
			
			// Save the sign of x
			int sign = 1;
			if (x < 0) {
				sign = -1;
			}
			// Dividing by √2 turns the erf approximation into the standard normal CDF, Phi(x) =
			// ½(1 + erf(x/√2)), with sign restoring odd symmetry; x = 0 gives t = 1, erf ≈ 0 and
			// Phi = 0.5.
			x = System.Math.Abs(x)/System.Math.Sqrt(2.0);
			
			// A&S formula 7.1.26
			double t = 1.0/(1.0 + p*x);
			double erf = 1.0 - (((((a5*t + a4)*t) + a3)*t + a2)*t + a1)*t*System.Math.Exp(-x*x);
			
			return 0.5*(1.0 + sign*erf);
		}
		#endregion
	}
}
