/*
 * Loads cards from tab-separated set files into the shared ALLCARDS list when the class is first
 * used. The static constructor reads each file listed in setFiles and maps header names to column
 * indexes. Each later row becomes a Card with type flags, power/toughness, keywords and mana, and
 * only rows that pass a land/cost check are kept. translateMana turns a brace-style mana string
 * into a ManaShard, both for the casting cost and for the mana a card produces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using mtg2.effects;

namespace mtg2.decks
{
	public class CardConverterFile
	{
        /// <summary>
        /// Maps a set label, printed in the summary line, to a file name under the fixed base
        /// directory.
        /// </summary>
        public static readonly Dictionary<string, string> setFiles = new Dictionary<string, string>();
		
		public static readonly List<Card> ALLCARDS = new List<Card>();

		static CardConverterFile()
		{
			long now = DateTimeHelperClass.CurrentUnixTimeMillis();
			Card card = null;
			System.String file = null;
			foreach (KeyValuePair<string, string> pair in HashMapHelperClass.SetOfKeyValuePairs<string, string>(setFiles))
			{
				file = pair.Value;
				// Indexes stay -2 until the header names them; a missing column makes col[-2]
				// throw on every data row, so each row is logged as a read error rather than added
				// or ignored.
				int titC = -2, typC = -2, manC = -2, pt1C = -2, pt2C = -2, tx1C = -2, txcC = -2, setC = -2;
				int lines = 0;
				int ignores = 0;
				int added = 0;
				// The reader opens outside the try, so a missing file throws out of the static
				// constructor instead of being logged.
				StreamReader reader = new StreamReader("C:\\dev\\XRAY2CSharp\\mtg2\\" + file);
				try
				{
					lines = 0;
					System.String defText;
					while ((defText = reader.ReadLine()) != null)
					{
						lines++;
						// The header counts as a line, so at most 29,999 data rows per file are
						// read.
						if (lines > 30000)
						{
							break;
						}
						String[] col = StringHelperClass.Split(defText, "\t", false);
						if (lines == 1)
						{
							for (int i = 0; i < col.Length; i++)
							{
								if (col[i].Equals("cards__manaCost"))
								{
									manC = i;
								}
								if (col[i].Equals("cards__name"))
								{
									titC = i;
								}
								if (col[i].Equals("cards__power"))
								{
									pt1C = i;
								}
								if (col[i].Equals("cards__text"))
								{
									txcC = i;
								}
								if (col[i].Equals("cards__toughness"))
								{
									pt2C = i;
								}
								if (col[i].Equals("cards__type"))
								{
									typC = i;
								}
								if (col[i].Equals("mtg-manatap"))
								{
									tx1C = i;
								}
								if (col[i].Equals("code"))
								{
									setC = i;
								}
							}
							continue;
						}

						try
						{
							card = new Card();
							// The card is its own original, so translateAbility below compares
							// against this card's own flags.
							card.originalText = card;
							card.name = col[titC];
							card.mtgSet = col[setC];
							card.type = col[typC].ToLower();
							System.String tx1 = col[tx1C]; //prepared for mana conversion
							card.text = col[txcC].ToLower();

							System.String manaCost = col[manC];
							if (card.name.Contains("Island"))
							{
								card.Nick = "U";
							}
							if (card.name.Contains("Forest"))
							{
								card.Nick = "G";
							}
							if (card.name.Contains("Mountain"))
							{
								card.Nick = "R";
							}
							if (card.name.Contains("Waste"))
							{
								card.Nick = "C";
							}
							if (card.name.Contains("Swamp"))
							{
								card.Nick = "B";
							}
							if (card.name.Contains("Plains"))
							{
								card.Nick = "W";
							}
							// These are substring matches on the lowercased type, so several flags
							// can be set at once; 'enchantment — aura' sets both isAura and
							// isEnchantment.
							if (card.type.ToLower().Contains("creature"))
							{
								card.isCreature = true;
							}
							if (card.type.ToLower().Contains("land"))
							{
								card.isLand = true;
							}
							if (card.type.ToLower().Contains("sorcery"))
							{
								card.isSorcery = true;
							}
							if (card.type.ToLower().Contains("instant"))
							{
								card.isInstant = true;
							}
							if (card.type.ToLower().Contains("aura"))
							{
								card.isAura = true;
							}
							if (card.type.ToLower().Contains("enchantment"))
							{
								card.isEnchantment = true;
							}
							if (card.type.ToLower().Contains("artifact"))
							{
								card.isArtifact = true;
							}

							// A non-numeric value such as '*' fails to parse and leaves the Card's
							// default.
							try
							{
								card.Power = System.Int32.Parse(col[pt1C]);
							}
							catch (System.Exception)
							{
							}
							try
							{
								card.Toughness = System.Int32.Parse(col[pt2C]);
							}
							catch (System.Exception)
							{
							}

							// Creatures end with power/toughness as their nick, e.g. '2/3'; all
							// other cards end with their name.
							if (card.isCreature)
							{
								card.Nick = card.Power + "/" + card.Toughness;
							}
							else
							{
								card.Nick = card.name;
							}
							BuffDebuff.translateAbility(card, card.text, false);
							ManaShard m = translateMana(manaCost);

							card.cost = m;

							// The mana-tap column is parsed like a cost and becomes the output of
							// one mana mode whose activation cost array holds a single null entry.
							ManaShard output = translateMana(tx1);

							ManaMode mm = new ManaMode();
							mm.activationCosts = new ManaMode.Cost[1];
							mm.manaProduced = output;
							card.setManaMode(mm);

							// Lands whose produced mana has a maximum generic below 1, and
							// non-lands with a blank cost, are counted as ignored instead of
							// added.
							bool safe = true;
							if (card.isLand && card.getManaModes() != null && (card.getManaModes()[0].manaProduced.maxGeneric() < 1))
							{
								safe = false;
							}
							if (!(card.isLand) && manaCost.Trim().Length == 0)
							{
								safe = false;
							}

							if (safe)
							{
								ALLCARDS.Add(card);
								added++;
							}
							else
							{
								ignores++;
							}
						}
						catch (System.Exception)
						{
							// A failure while building a card skips only that row, and reading
							// continues.
							Console.WriteLine("ERROR Reading line# " + lines);
						}
					}
				}
				catch (System.Exception e)
				{
					Console.WriteLine(e);
				}
				finally
				{
					// Printed for each opened file even after an error; the line count includes
					// the header.
					Console.WriteLine(pair.Key + " SET (" + lines + " lines) ADDED:" + added + " IGNORED:" + ignores);
					reader.Close();
					reader = null;
				}
			}
			long then = DateTimeHelperClass.CurrentUnixTimeMillis();
			double diff = (double) (then - now) / 1000;
			Console.WriteLine("CARD READER TIME: " + diff);
		}
		
		/// <summary>
		/// Example '{2}{G}{G}': splitting on '}' gives '{2', '{G', '{G' and an empty tail. The
		/// non-hybrid pieces are joined into '{2{G{G', so g = 2 and generic = 2. Characters outside
		/// XGWUBRC are ignored for symbols, and non-digits are ignored for the number.
		/// </summary>
		public static ManaShard translateMana(System.String mRaw)
		{
			ManaShard m = new ManaShard(0, 0, 0, 0, 0, 0, 0, 0, 0);
			mRaw.Replace("{", System.String.Empty);
			String[] pieces = mRaw.Split(new char[] {'}'});
			System.String generics = "";
			foreach (System.String part in pieces)
			{
				if (part.Contains("/"))
				{
					String[] halves = part.Split(new char[] {'/'});
					// Each hybrid piece adds one multi-symbol whose flags are GENERIC OR-ed with
					// each colour in its halves, e.g. '{G/W' gives G and W; it adds nothing to the
					// single-colour counts.
					ManaShard.MANA hybrids = ManaShard.MANA.GENERIC;
					foreach (var half in halves)
					{
						if (half.Contains("G"))
						{
							hybrids |= ManaShard.MANA.G;
						}
						if (half.Contains("W"))
						{
							hybrids |= ManaShard.MANA.W;
						}
						if (half.Contains("U"))
						{
							hybrids |= ManaShard.MANA.U;
						}
						if (half.Contains("B"))
						{
							hybrids |= ManaShard.MANA.B;
						}
						if (half.Contains("R"))
						{
							hybrids |= ManaShard.MANA.R;
						}
						if (half.Contains("C"))
						{
							hybrids |= ManaShard.MANA.C;
						}
					}
					m.addMultiSymbol((short)hybrids, 1);
				}
				else
				{
					generics += part;
				}
			}
			System.String guaranteedSymbols = System.Text.RegularExpressions.Regex.Replace(generics, "[^XGWUBRCxgwubrc]", "").ToUpper();
			// All digits are joined and parsed as one number; a value too big for int falls back
			// to 0.
			System.String digits = System.Text.RegularExpressions.Regex.Replace(generics, "[^0-9]+", "");
			m.r = (short)guaranteedSymbols.Count((char c) => { return c == 'R'; });
			m.g = (short)guaranteedSymbols.Count((char c) => { return c == 'G'; });
			m.u = (short)guaranteedSymbols.Count((char c) => { return c == 'U'; });
			m.b = (short)guaranteedSymbols.Count((char c) => { return c == 'B'; });
			m.w = (short)guaranteedSymbols.Count((char c) => { return c == 'W'; });
			m.c = (short)guaranteedSymbols.Count((char c) => { return c == 'C'; });
			m.x = (short)guaranteedSymbols.Count((char c) => { return c == 'X'; });
			int genericAmount;
			try
			{
				if ((digits == null || "" == digits))
				{
					genericAmount = 0;
				}
				else
				{
					genericAmount = System.Int32.Parse(digits);
				}
			}
			catch (System.Exception)
			{
				genericAmount = 0;
			}
			m.generic = (short) genericAmount;
            return m;
		}
    }
}
