/*
 * Works out which mana color a player most needs and, on request, pulls a matching basic land out
 * of the library. A coverage object weights each pip position, such as "R", "RR" or "RRR", by how
 * many cards need that many pips of that color. Both static entry points count the colors that the
 * player's lands and producers already make, remove the demand those sources cover, and choose the
 * heaviest remaining color. They try the hand coverage first and fall back to the deck coverage.
 */
using System;
using System.Collections.Generic; // Dict
using System.Linq; // first
using mtg2;

namespace mtg3
{
	public class ColorCoverage {
		/// <summary>
		/// Shared random source, used only to break ties between colors with equal weight.
		/// </summary>
		public static Random rnd = new Random();
		
		/// <summary>
		/// Keys repeat one color letter once per pip position, so "RR" means a second red pip.
		/// Values are weights from dictIncOrCreateWithTiebreaker.
		/// </summary>
		public Dictionary<string,int> colorCount;
		
		public ColorCoverage() {
			colorCount = new Dictionary<string,int>();
		}
		
		/// <summary>
		/// For each card with a cost, the i-th pip of a color adds weight to the key made of i
		/// copies of that letter. For example, cost RR with CMC 2 adds 100050 to both "R" and "RR".
		/// </summary>
		public ColorCoverage(List<mtg2.Card> cards) {
			colorCount = new Dictionary<string,int>();
			if(cards == null)
				return;
			foreach(mtg2.Card card in cards) {
				if(card.cost != null) {
					int cmc;
					// A cost with X is treated as CMC 3. A computed CMC below 1 is raised to 1 so
					// the division in the tiebreaker never divides by zero.
					if(card.cost.x != 0)
						cmc = 3;
					else
						cmc = card.cost.CMC();
					if(cmc < 1)
						cmc = 1; // To avoid exceptions with x spells
					string baseColor = "R";
					for(int i=0;i<card.cost.r;i++) {
						dictIncOrCreateWithTiebreaker(colorCount,baseColor,cmc);
						baseColor += "R";
					}
					baseColor = "G";
					for(int i=0;i<card.cost.g;i++) {
						dictIncOrCreateWithTiebreaker(colorCount,baseColor,cmc);
						baseColor += "G";
					}
					baseColor = "W";
					for(int i=0;i<card.cost.w;i++) {
						dictIncOrCreateWithTiebreaker(colorCount,baseColor,cmc);
						baseColor += "W";
					}
					baseColor = "U";
					for(int i=0;i<card.cost.u;i++) {
						dictIncOrCreateWithTiebreaker(colorCount,baseColor,cmc);
						baseColor += "U";
					}
					baseColor = "B";
					for(int i=0;i<card.cost.b;i++) {
						dictIncOrCreateWithTiebreaker(colorCount,baseColor,cmc);
						baseColor += "B";
					}
					baseColor = "C";
					for(int i=0;i<card.cost.c;i++) {
						dictIncOrCreateWithTiebreaker(colorCount,baseColor,cmc);
						baseColor += "C";
					}
				}
			}
		}
		
		public ColorCoverage(ColorCoverage x) {
			colorCount = new Dictionary<string,int>();
			foreach(string key in x.colorCount.Keys) {
				colorCount[key] = x.colorCount[key];
			}
		}
		
		/// <summary>
		/// Counts mana sources: it adds one per call, starting from 1.
		/// </summary>
		private static void dictIncOrCreate(Dictionary<string,int> dict,string key) {
			if(dict.ContainsKey(key))
				dict[key] = dict[key] + 1;
			else
				dict[key]=1;
		}
		private static void dictIncOrCreateWithTiebreaker(
			Dictionary<string,int> dict,
			string key,
			int cmc) {
			if(dict.ContainsKey(key))
				dict[key] = dict[key] + 100000;
			else
				dict[key] = 100000;
			// Each card adds 100000 plus 100/cmc, so cheaper cards win ties between equal card
			// counts. With cmc of at least 1 the extra is at most 100, so it never outweighs one
			// more card.
			dict[key] = dict[key] + (int)(100.0 / cmc); // 100, but weighted by cmc for tie-breaking.  Should always be less than 100000.  Even for x spells.
		}
		
		/// <summary>
		/// Picks the needed color from sources in hand and on board, then removes the first library
		/// card with the matching basic land name. If none is found, it takes the first card that
		/// IsA BasicLand instead. Returns null if the library has neither.
		/// </summary>
		public static mtg2.Card getBasicLandFromLibrary(Player player,
			ColorCoverage hand_coverage,ColorCoverage deck_coverage) {
			string targetColor = ""; // default to "Do nothing"
			
			Dictionary<string,int> canMake = new Dictionary<string,int>();
			foreach(List<mtg2.Card> zone in new List<mtg2.Card>[]{player.hand.cards,player.board.cards}) {
				foreach(mtg2.Card card in zone) {
					ManaMode[] manaModes = card.getManaModes();
					if(manaModes != null) {
						// Only the first mana mode counts, and only when its sole activation cost
						// is tapping.
						ManaMode mode = manaModes[0];
						// Specific requirements here:
						if(mode.activationCosts.Length == 1 && mode.activationCosts[0] == ManaMode.Cost.TAP) {
							if(mode.manaProduced.multiAmount != 0) {
								// Each set bit counts as a source of that color: 1 R, 2 G, 4 W, 8
								// U, 16 B, 32 C.
								short symbols = mode.manaProduced.multiSymbol;
								if((symbols & 1) != 0)
									dictIncOrCreate(canMake,"R");
								if((symbols & 2) != 0)
									dictIncOrCreate(canMake,"G");
								if((symbols & 4) != 0)
									dictIncOrCreate(canMake,"W");
								if((symbols & 8) != 0)
									dictIncOrCreate(canMake,"U");
								if((symbols & 16) != 0)
									dictIncOrCreate(canMake,"B");
								if((symbols & 32) != 0)
									dictIncOrCreate(canMake,"C");
							} else {
								// A single-color producer counts only its first nonzero color in
								// R, G, W, U, B, C order.
								if(mode.manaProduced.r != 0)
									dictIncOrCreate(canMake,"R");
								else if(mode.manaProduced.g != 0)
									dictIncOrCreate(canMake,"G");
								else if(mode.manaProduced.w != 0)
									dictIncOrCreate(canMake,"W");
								else if(mode.manaProduced.u != 0)
									dictIncOrCreate(canMake,"U");
								else if(mode.manaProduced.b != 0)
									dictIncOrCreate(canMake,"B");
								else if(mode.manaProduced.c != 0)
									dictIncOrCreate(canMake,"C");
							}
						}
					}
				}
			}
			// Hand demand takes priority. Deck demand is used only when nothing in the hand is
			// left uncovered.
			targetColor = getColorFromNeedsAndAbilites(canMake,hand_coverage);
			if(targetColor == null)
				targetColor = getColorFromNeedsAndAbilites(canMake,deck_coverage);
			
			mtg2.Card result = null;
			if(targetColor != "") {
				string targetLandType = "";
				if("R" == targetColor) {
					targetLandType = "Mountain";
				} else if("G" == targetColor) {
					targetLandType = "Forest";
				} else if("W" == targetColor) {
					targetLandType = "Plains";
				} else if("U" == targetColor) {
					targetLandType = "Island";
				} else if("B" == targetColor) {
					targetLandType = "Swamp";
				} else if("C" == targetColor) {
					targetLandType = "Wastes";
				}
				mtg2.Card tmpResult = null;
				int index = 0;
				foreach(mtg2.Card card in player.library.cards) {
					if(card.name == targetLandType) {
						tmpResult = card;
						break;
					}
					index++;
				}
				if(tmpResult != null) {
					player.library.cards.RemoveAt(index);
					player.library.shuffle(1);
					result = tmpResult;
				}
			}
			// Fallback when the targeted search finds nothing: any basic land in the library.
			if(result == null) {
				mtg2.Card tmpResult = null;
				int index = 0;
				foreach(mtg2.Card card in player.library.cards) {
					if(card.IsA("BasicLand")) {
						tmpResult = card;
						break;
					}
					index++;
				}
				if(tmpResult != null) {
					player.library.cards.RemoveAt(index);
					player.library.shuffle(1);
					result = tmpResult;
				}
			}
			return result;
		}
		
		public static string getColorFromNeedsAndAbilites(Dictionary<string,int> canMake,ColorCoverage curCoverage) {
			bool tmpDummy = false;
			return getColorFromNeedsAndAbilites2(canMake,curCoverage,ref tmpDummy);
		}
		
		/// <summary>
		/// Removes covered pip keys from a copy of the coverage, then returns the first letter of
		/// the heaviest remaining key. Returns null if no keys remain. was_a_tie is set true only
		/// when the result was a random pick.
		/// </summary>
		public static string getColorFromNeedsAndAbilites2(Dictionary<string,int> canMake,ColorCoverage curCoverage,ref bool was_a_tie) {
			ColorCoverage tmp;
			// Removal happens only when canMake has entries, so the caller's coverage is left
			// unchanged.
			if(canMake.Count > 0)
				tmp = new ColorCoverage(curCoverage); // copy that shows what can be used based upon curCoverage demands
			else
				tmp = curCoverage;
			// Two red sources remove "R" and then "RR", leaving "RRR" and longer keys as unmet
			// demand.
			foreach(KeyValuePair<string,int> kvp in canMake) {
				string duplicateKey = kvp.Key;
				int amt = kvp.Value;
				for(int i=0;i<amt;i++) {
					tmp.colorCount.Remove(duplicateKey);
					duplicateKey += kvp.Key;
				}
			}
			
			if(tmp.colorCount.Count > 1) {
				string maxColor = null;
				int maxInt = -1;
				List<string> multiMax = null;
				foreach(KeyValuePair<string,int> kvp in tmp.colorCount) {
					if(kvp.Value > maxInt) {
						multiMax = null;
						maxInt = kvp.Value;
						maxColor = kvp.Key;
					} else if(kvp.Value == maxInt) {
						// Equal weights on keys that share a first letter, such as "R" and "RR",
						// are not counted as a tie because they name the same color.
						if(maxColor == null || !(maxColor.Substring(0,1) == kvp.Key.Substring(0,1))) {
							if(multiMax == null)
								multiMax = new List<string>();
							if(maxColor != null) {
								multiMax.Add(maxColor);
								maxColor = null;
							}
							multiMax.Add(kvp.Key);
						}
					}
				}
				// if there's a tie
				if(multiMax != null && multiMax.Count > 1) {
					// Chooses uniformly among tied colors.
					int tieIndex = rnd.Next(0,multiMax.Count);
					was_a_tie = true;
					return multiMax[tieIndex].Substring(0,1);
				}
				return maxColor.Substring(0,1);
			} else if(1 == tmp.colorCount.Count) {
				return tmp.colorCount.First().Key.Substring(0,1);
			} else {
				return null;
			}

		}
		
		/// <summary>
		/// Same choice as getBasicLandFromLibrary, but it counts only board sources and moves no
		/// cards.
		/// </summary>
		public static string getMostImportantCurrentColor(Player player, ColorCoverage hand_coverage, ColorCoverage deck_coverage) {
			string desiredColor = null;
			
			Dictionary<string,int> canMake = new Dictionary<string,int>();
			foreach(mtg2.Card card in player.board.cards) {
				ManaMode[] manaModes = card.getManaModes();
				if(manaModes != null) {
					ManaMode mode = manaModes[0];
					// Specific requirements here:
					if(mode.activationCosts.Length == 1 && mode.activationCosts[0] == ManaMode.Cost.TAP) {
						if(mode.manaProduced.multiAmount != 0) {
							short symbols = mode.manaProduced.multiSymbol;
							if((symbols & 1) != 0)
								dictIncOrCreate(canMake,"R");
							if((symbols & 2) != 0)
								dictIncOrCreate(canMake,"G");
							if((symbols & 4) != 0)
								dictIncOrCreate(canMake,"W");
							if((symbols & 8) != 0)
								dictIncOrCreate(canMake,"U");
							if((symbols & 16) != 0)
								dictIncOrCreate(canMake,"B");
							if((symbols & 32) != 0)
								dictIncOrCreate(canMake,"C");
						} else {
							if(mode.manaProduced.r != 0)
								dictIncOrCreate(canMake,"R");
							else if(mode.manaProduced.g != 0)
								dictIncOrCreate(canMake,"G");
							else if(mode.manaProduced.w != 0)
								dictIncOrCreate(canMake,"W");
							else if(mode.manaProduced.u != 0)
								dictIncOrCreate(canMake,"U");
							else if(mode.manaProduced.b != 0)
								dictIncOrCreate(canMake,"B");
							else if(mode.manaProduced.c != 0)
								dictIncOrCreate(canMake,"C");
						}
					}
				}
			}
			
			desiredColor = getColorFromNeedsAndAbilites(canMake,hand_coverage);
			if(desiredColor == null)
				desiredColor = getColorFromNeedsAndAbilites(canMake,deck_coverage);
			return desiredColor;
		}
		
	}
}
