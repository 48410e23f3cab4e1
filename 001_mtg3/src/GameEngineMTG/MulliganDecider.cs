/*
 * Predicts a score for an opening hand and advises a mulligan when the prediction falls below a
 * running six-card score. The constructor lays out feature slots from deck and sideboard and
 * records each slot's range in maxVal, which seeds K random centroids. shouldIMulligan counts a
 * hand into these slots, turns its distances to the centroids into normalized activations and
 * their pairwise products, and scores them with a linear model. learn trains that model on hands
 * kept with no mulligan, and tracks mean_6 from the rest. Each evaluation also moves the centroids
 * and the distance spread, so advice and scry checks change state.
 */
using System;
using System.Collections.Generic;
using mtg2;

namespace GameEngineMTG
{
	public class MulliganDecider
	{
		private List<double[]> theMeans;
		private double mean_6;
		private int num_samples, num_actual_mean_6_samples;
		private int num_weights;
		private double[] weights;
		private double[] momentum;
		private double bias;
		private double mo_bias;

		/// <summary>
		/// K is the centroid count. mu is the learning rate, and 1/mu = 2000 samples is the
		/// warm-up. alpha is the momentum factor.
		/// </summary>
		private int K = 7;
		private double mu = .0005;
		private double alpha = 0.92;

		private Dictionary<int, int> cardIdToInputIndex;
		private int totalLandCountIndex;
		private int nonLandManaProducersIndex;
		private Dictionary<string, int> colorCountToInputIndex;
		private Dictionary<string, int> colorProductionToInputIndex;
		private Dictionary<int, int> cmcToInputIndex;
		private int xCmcIndex;
		private int inputLength;

		/// <summary>
		/// Holds one entry per input slot, in slot order. Its Count becomes inputLength, so each
		/// calc method must add exactly one entry per index it hands out.
		/// </summary>
		private List<double> maxVal = new List<double>();

		/// <summary>
		/// A running mean of centroid distances, used as the width of the activation curve.
		/// </summary>
		private double kinda_fake_sd = 1;

		public MulliganDecider(mtg2.Deck deck)
		{
			//== assume deck is not null

			int index = 0, start_index;

			//== one input per distinct card id
			index = calcCardIdToInputIndex(deck);

			//== land counts
			totalLandCountIndex = index;
			// The land-count slot and the non-land producer slot come right after the card-id
			// slots.
			maxVal.Add(7);            //== any number of cards 0-7
			nonLandManaProducersIndex = totalLandCountIndex + 1;
			maxVal.Add(7);            //== any number of cards 0-7

			//== color probability
			start_index = nonLandManaProducersIndex + 1;
			int colorCountSlots = calcColorCountToInputIndex(deck, nonLandManaProducersIndex + 1);

			//== color production
			start_index += colorCountSlots;
			int colorProductionSlots = calcColorProductionToInputIndex(deck, start_index);

			//== CMC probability
			start_index += colorProductionSlots;
			int cmcSlots = calcCmcToInputIndex(deck, start_index);
			//== in effect x=n will count as n cmc

			//== X spells
			int xSpellCount = countXSpells(deck);
			if (xSpellCount != 0)
			{
				xCmcIndex = start_index + cmcSlots;
				// The X slot's range is the larger of 7 and the number of X spells.
				if (7 > xSpellCount)
					maxVal.Add(7);
				else
					maxVal.Add(xSpellCount);
			}
			else
			{
				xCmcIndex = -1;
			}

			theMeans = new List<double[]>();
			inputLength = maxVal.Count;
			for (int i = 0; i < K; i++)
			{
				var vector = new double[inputLength];
				for (int j = 0; j < maxVal.Count; j++)
				{
					vector[j] = rnd.NextDouble() * maxVal[j];
				}
				theMeans.Add(vector);
			}
			bias = 0;
			// K single features plus K(K-1)/2 pair features: 7+21=28 weights.
			num_weights = K + (K * K - K) / 2;
			weights = new double[num_weights];
			for (int i = 0; i < num_weights; i++)
				weights[i] = (rnd.NextDouble() - 0.5);
			momentum = new double[num_weights];

			deck.mulliganDecider = this;
		}

		private int calcCardIdToInputIndex(mtg2.Deck deck)
		{
			int index = 0;
			Dictionary<int, int> dict_cardIdTotals = new Dictionary<int, int>();
			// Counts copies per id across deck and sideboard. Each count is capped at 7, the most
			// a hand can hold, so 4 main plus 4 sideboard copies becomes 7.
			foreach (var c in deck.cards)
			{
				if (dict_cardIdTotals.ContainsKey(c.id))
					dict_cardIdTotals[c.id] = dict_cardIdTotals[c.id] + 1;
				else
					dict_cardIdTotals[c.id] = 1;
			}
			foreach (var c in deck.sideboard)
			{
				if (dict_cardIdTotals.ContainsKey(c.id))
					dict_cardIdTotals[c.id] = dict_cardIdTotals[c.id] + 1;
				else
					dict_cardIdTotals[c.id] = 1;
			}

			this.cardIdToInputIndex = new Dictionary<int, int>();
			var keys = new List<int>(dict_cardIdTotals.Keys);
			foreach (int key in keys)
			{
				if (dict_cardIdTotals[key] > 7)
					dict_cardIdTotals[key] = 7;
				cardIdToInputIndex[key] = index;
				maxVal.Add(dict_cardIdTotals[key]);
				index++;
			}

			return index;
		}

		private int calcColorCountToInputIndex(mtg2.Deck deck, int start_index)
		{
			var cards = new List<mtg2.Card>();
			foreach (var c in deck.cards)
			{
				cards.Add(c);
			}
			foreach (var c in deck.sideboard)
			{
				cards.Add(c);
			}
			// doColorAttribution looks up keys of repeated letters ("R", "RR", ...), so every pip
			// depth that appears in a hand must exist among these keys.
			var colorCounts = new mtg3.ColorCoverage(cards);

			colorCountToInputIndex = new Dictionary<string, int>();

			int running_total = start_index;
			var keys = new List<string>(colorCounts.colorCount.Keys);
			foreach (string key in keys)
			{
				colorCountToInputIndex[key] = running_total;
				if (colorCounts.colorCount[key] > 7)
					maxVal.Add(7);
				else
					maxVal.Add(colorCounts.colorCount[key]);
				running_total++;
			}


			return colorCounts.colorCount.Count;
		}

		private int calcColorProductionToInputIndex(mtg2.Deck deck, int colorProductionStartIndex)
		{
			// Six slots, each with a range of 4.5, in the R,G,W,U,B,C order that doColorProduction
			// uses.
			for (int i = 0; i < 6; i++)
			{
				maxVal.Add(0.5 * 9); //== max of 9 sources of any color
			}

			colorProductionToInputIndex = new Dictionary<string, int>();
			int running_color_production_total = colorProductionStartIndex;

			foreach (var color in "RGWUBC")
			{
				colorProductionToInputIndex[color.ToString()] = running_color_production_total;
				running_color_production_total++;
			}

			return 6;
		}

		private int calcCmcToInputIndex(mtg2.Deck deck, int start_index)
		{

			int distinctCmcCount = 0;
			cmcToInputIndex = new Dictionary<int, int>();

			var dict_Cmc = new Dictionary<int, int>();
			foreach (var c in deck.cards)
			{
				if (c.cost != null)
				{
					// Counts cards per converted cost, capped at 7 per slot. Cards without a cost
					// get no CMC slot.
					int cmc_i = c.cost.CMC();
					if (!dict_Cmc.ContainsKey(cmc_i))
					{
						dict_Cmc[cmc_i] = 1;
						distinctCmcCount++;
					}
					else
						dict_Cmc[cmc_i] = dict_Cmc[cmc_i] + 1;
				}
			}
			foreach (var c in deck.sideboard)
			{
				if (c.cost != null)
				{
					int cmc_i = c.cost.CMC();
					if (!dict_Cmc.ContainsKey(cmc_i))
					{
						dict_Cmc[cmc_i] = 1;
						distinctCmcCount++;
					}
					else
						dict_Cmc[cmc_i] = dict_Cmc[cmc_i] + 1;
				}
			}

			var keys = new List<int>(dict_Cmc.Keys);
			int running_total = start_index;
			foreach (int key in keys)
			{
				cmcToInputIndex[key] = running_total;
				if (dict_Cmc[key] > 7)
					maxVal.Add(7);
				else
					maxVal.Add(dict_Cmc[key]);
				running_total++;
			}
			distinctCmcCount = dict_Cmc.Count;

			return distinctCmcCount;
		}

		private int countXSpells(mtg2.Deck deck)
		{
			int count = 0;
			foreach (var c in deck.cards)
			{
				if (c.cost != null && c.cost.x > 0)
					count++;
			}
			foreach (var c in deck.sideboard)
			{
				if (c.cost != null && c.cost.x > 0)
					count++;
			}
			return count;
		}

		public MulliganDeciderToken shouldIMulligan(List<mtg2.Card> hand)
		{
			var token = new MulliganDeciderToken();
			token.shouldIMulligan = false;
			double[] inputVector = new double[inputLength];

			foreach (var c in hand)
			{
				// The lookup throws for any card id missing from the deck and sideboard at
				// construction.
				inputVector[cardIdToInputIndex[c.id]]++;
				if (c.isLand)
					inputVector[totalLandCountIndex]++;
				if (!c.isLand && c.getManaModes() != null)
					inputVector[nonLandManaProducersIndex]++;
				doColorAttribution(inputVector, c);
				doColorProduction(inputVector, c);
				if (c.cost != null)
				{
					inputVector[cmcToInputIndex[c.cost.CMC()]]++;
					if (c.cost.x > 0)
						inputVector[xCmcIndex]++;
				}
			}

			double[] featureScores = doFeatureScores(inputVector);
			token.featureScores = featureScores;
			token.prediction = bias;
			for (int i = 0; i < num_weights; i++)
				token.prediction += featureScores[i] * weights[i];

			//== not trained enough yet to decide
			if (num_samples < (int)(1 / mu))
				return token;
			// Keeps whenever real six-card samples make up more than half of all samples.
			if (num_actual_mean_6_samples * 2 > num_samples)
				return token;

			if (token.prediction < mean_6)
				token.shouldIMulligan = true;

			return token;
		}

		private void doColorAttribution(double[] inputVector, mtg2.Card card)
		{
			if (card.cost == null)
				return;

			// Each pip fills a deeper key, so a cost with two red pips adds 1 to "R" and 1 to
			// "RR".
			string key = "R";
			for (int i = 0; i < card.cost.r; i++)
			{
				inputVector[colorCountToInputIndex[key]]++;
				key += "R";
			}
			key = "G";
			for (int i = 0; i < card.cost.g; i++)
			{
				inputVector[colorCountToInputIndex[key]]++;
				key += "G";
			}
			key = "W";
			for (int i = 0; i < card.cost.w; i++)
			{
				inputVector[colorCountToInputIndex[key]]++;
				key += "W";
			}
			key = "U";
			for (int i = 0; i < card.cost.u; i++)
			{
				inputVector[colorCountToInputIndex[key]]++;
				key += "U";
			}
			key = "B";
			for (int i = 0; i < card.cost.b; i++)
			{
				inputVector[colorCountToInputIndex[key]]++;
				key += "B";
			}
			key = "C";
			for (int i = 0; i < card.cost.c; i++)
			{
				inputVector[colorCountToInputIndex[key]]++;
				key += "C";
			}
		}

		private void doColorProduction(double[] inputVector, mtg2.Card card)
		{
			var manaModes = card.getManaModes();
			if (manaModes == null)
				return;

			// The first mode counts 1 and later modes 0.5. Creatures count 0.5 throughout. amount
			// never goes back up, so a land with R then G modes adds R 1 and G 0.5.
			int modeCount = 0;
			double amount = 1;
			foreach (var mode in manaModes)
			{
				//== secondary modes and creatures count half
				if (modeCount != 0)
					amount = 0.5;
				if (card.isCreature)
					amount = 0.5;

				var produced = mode.manaProduced;
				bool multi = produced.multiAmount > 0;
				// A multi-symbol mode names its colors through bits: R=1, G=2, W=4, U=8, B=16,
				// C=32.
				if (produced.r > 0 || multi && (produced.multiSymbol & 1) != 0)
					inputVector[colorProductionToInputIndex["R"]] += amount;
				if (produced.g > 0 || multi && (produced.multiSymbol & 2) != 0)
					inputVector[colorProductionToInputIndex["G"]] += amount;
				if (produced.w > 0 || multi && (produced.multiSymbol & 4) != 0)
					inputVector[colorProductionToInputIndex["W"]] += amount;
				if (produced.u > 0 || multi && (produced.multiSymbol & 8) != 0)
					inputVector[colorProductionToInputIndex["U"]] += amount;
				if (produced.b > 0 || multi && (produced.multiSymbol & 16) != 0)
					inputVector[colorProductionToInputIndex["B"]] += amount;
				if (produced.c > 0 || multi && (produced.multiSymbol & 32) != 0)
					inputVector[colorProductionToInputIndex["C"]] += amount;
				modeCount++;
			}
		}

		private double[] doFeatureScores(double[] inputVector)
		{
			double[] distances = new double[K];
			int[] order = new int[K];

			for (int k = 0; k < K; k++)
			{
				order[k] = k;
				double[] mean = theMeans[k];
				double sum = 0;
				for (int j = 0; j < inputLength; j++)
				{
					double diff = inputVector[j] - mean[j];
					sum += diff * diff;
				}
				// Uses Euclidean distance. Each distance also pulls kinda_fake_sd toward it by a
				// fraction mu.
				distances[k] = Math.Sqrt(sum);
				kinda_fake_sd = (1 - mu) * kinda_fake_sd + mu * distances[k];
			}

			//== order the means by distance, nearest first
			for (int i = 0; i < K; i++)
			{
				for (int j = 0; j < K; j++)
				{
					if (distances[order[i]] < distances[order[j]])
					{
						int tmp = order[i];
						order[i] = order[j];
						order[j] = tmp;
					}
				}
			}

			//== pull the means toward this input, the nearest the most
			double rate = mu;
			// The nearest centroid moves by mu of the gap, and each further rank moves 0.495 times
			// as far as the one before.
			for (int i = 0; i < K; i++)
			{
				double[] mean = theMeans[order[i]];
				for (int j = 0; j < inputLength; j++)
					mean[j] += rate * (inputVector[j] - mean[j]);
				rate *= 0.495;
			}

			double total = 0;
			for (int k = 0; k < K; k++)
			{
				// Computes exp(-d²/sd²), then scales the K activations to sum to 1.
				double activation = 1 / Math.Exp(distances[k] * distances[k] / (kinda_fake_sd * kinda_fake_sd));
				distances[k] = activation;
				total += activation;
			}
			for (int k = 0; k < K; k++)
				distances[k] = distances[k] / total;

			double[] featureScores = new double[num_weights];
			for (int k = 0; k < K; k++)
				featureScores[k] = distances[k];

			int index = K;
			for (int i = 0; i < K; i++)
			{
				for (int j = i + 1; j < K; j++)
				{
					// Pair feature for centroids i<j. The factor 4 makes two activations of 0.5
					// give 1. index ends at num_weights.
					featureScores[index] = 4 * distances[i] * distances[j];
					index++;
				}
			}

			return featureScores;
		}

		/// <summary>
		/// Needs a token from shouldIMulligan, whose featureScores fit this model.
		/// </summary>
		public void learn(MulliganDeciderToken token, double actual_score)
		{
			num_samples++;
			if (token.numMulligans == 0)
			{
				// bias follows the kept-hand score at half rate, with its own momentum.
				double error = actual_score - bias;
				double delta = mu / 2 * error;
				bias += delta + mo_bias;
				mo_bias = alpha * (mo_bias + delta);

				error = actual_score - token.prediction;
				for (int i = 0; i < num_weights; i++)
				{
					// Takes a gradient step on squared error, plus momentum decayed by alpha.
					double step = mu * error * token.featureScores[i];
					weights[i] += step + momentum[i];
					momentum[i] = alpha * (momentum[i] + step);
				}

				//== estimate the 6 card score until enough real 6 card samples exist
				if (num_actual_mean_6_samples < (int)(2 / mu))
					mean_6 = (1 - mu) * mean_6 + 0.9857142857142858 * mu * actual_score;
			}
			else
			{
				mean_6 = (1 - mu) * mean_6 + mu * actual_score;
				num_actual_mean_6_samples++;
			}
		}

		/// <summary>
		/// Scores the hand with the top library card, then with 5 random cards from index 1 onward.
		/// Returns true only when their average is strictly higher. The library needs at least 2
		/// cards.
		/// </summary>
		public bool decide6KeepScry(List<mtg2.Card> hand, List<mtg2.Card> library)
		{
			var testHand = new List<mtg2.Card>(hand);
			testHand.Add(library[0]);
			double topCardScore = shouldIMulligan(testHand).prediction;
			testHand.RemoveAt(testHand.Count - 1);

			int librarySize = library.Count;
			double averageScore = 0;
			int num_trials = 5;
			for (int i = 0; i < num_trials; i++)
			{
				testHand.Add(library[rnd.Next(1, librarySize)]);
				averageScore += shouldIMulligan(testHand).prediction;
				testHand.RemoveAt(testHand.Count - 1);
			}
			averageScore /= num_trials;

			if (averageScore <= topCardScore)
				return false;
			return true;
		}

		/// <summary>
		/// One generator shared by all instances.
		/// </summary>
		public static Random rnd = new Random();
	}

	/// <summary>
	/// Carries the features and prediction from shouldIMulligan to learn. The caller sets
	/// numMulligans.
	/// </summary>
	public class MulliganDeciderToken
	{
		public bool shouldIMulligan;
		public int numMulligans;
		public double[] featureScores;
		public double prediction;

		public MulliganDeciderToken()
		{
		}
	}
}
