/*
 * Holds one group of cards, the main list cards plus a sideboard, for a deck list or a game zone
 * such as library, hand or board, and works on it in four ways: deck building, zone moves, stat
 * recording and console printing. Deck building means adding creatures or basic lands, trimming
 * lands and random replacement. Zone moves cover draw, shuffle, put on top or bottom, search and
 * tapping for mana. Several methods first call sumDeckManaCosts, which recounts lands and
 * creatures and refreshes the colour fractions that autoAddLands and the printers read afterwards.
 * dpr keeps running sums of scores, N, sum_X and sum_X2, from which mean_score, variance_of_score
 * and the printed score are derived.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using Newtonsoft.Json;
using GameEngineMTG;
using mtg2.stats;
using mtg3;

namespace mtg2
{
    /// <summary>
    /// Universal Deck class
    /// It contains list of Cards for various stages of the game
    /// 
    /// Deck Types:
    /// DECKLIST - the list of cards in the deck
    /// LIBRARY - all of the cards left in the library
    /// HAND - all cards in the hand
    /// GRAVE - all cards in the grave yard
    /// EXILE - all cards in the exile area
    /// CASTING - all cards that are succesfully 
    /// </summary>
    public class Deck
    {
        /// <summary>
        /// Shared generator open to other code; the methods shown here draw instead from rng or
        /// from a Random they create for each call.
        /// </summary>
        public static Random rnd = new Random();

        #region VARIABLES

        /// <summary>
        /// Zone or purpose a Deck stands for. In the code shown only getMaxMana branches on it,
        /// yielding mana for BOARD alone, and deepCopyFiltered marks its result DECKLIST.
        /// </summary>
        public enum DeckType
        {
            DECKLIST,
            LIBRARY,
            HAND,
            GRAVE,
            EXILE,
            CASTING,
            BOARD,
            SCRY,
            DISCARD,
            TEST
        }

        /// <summary>
        /// Set by the creator; deepCopy carries it over, while a new Deck keeps the enum default,
        /// DECKLIST.
        /// </summary>
        public DeckType type;

        /// <summary>
        /// Name or nick of this deck
        /// </summary>
        public string notes = "";

        /// <summary>
        /// The size of initial hand when deck was decl
        /// </summary>
        public int initial_size;
        
        /// <summary>
        /// list of cards in the deck as commonly recognized
        /// all evaluation of the deck will be done with about this deck
        /// </summary>
        public List<Card> cards = new List<Card>();

        /// <summary>
        /// Holds only the cards moved by the latest drawFrom call; drawFrom clears it first, so an
        /// empty or refused draw leaves it empty.
        /// </summary>
        public List<Card> cardsDrawn = new List<Card>();

        /// <summary>
        /// Second card pool. sumDeckManaCosts falls back to it when cards is empty, and the land
        /// and off-colour helpers below edit it.
        /// </summary>
        public List<Card> sideboard = new List<Card>();

        /// <summary>
        /// Used for sidebaording and reseting the deck
        /// </summary>
        public List<Card> backupList;

        /// <summary>
        /// Filled once, by backupCards, with quick copies of sideboard as it stood at that moment.
        /// </summary>
        public List<Card> backupListSideBoard;

        /// <summary>
        /// Derived counts. sumDeckManaCosts recomputes both, countLands recomputes lands,
        /// autoAddLands recomputes both, and the land-removal helpers set numberLands to zero;
        /// other edits to cards leave them stale until the next such call.
        /// </summary>
        public int numberCreatures = 0;

        public int numberLands = 0;

        /// <summary>
        /// Carried over by deepCopy; nothing else in this class reads or writes it.
        /// </summary>
        public float sumWinPercent = 0;


        /// <summary>
        /// No longer used
        /// </summary>
        public int sumDamage = 0;

        /// <summary>
        /// decck performance record
        /// </summary>
        public DeckPerfRecord dpr;

        /// <summary>
        /// This stat is not actually used.
        /// We're using the cumulative stats to calculate the mean damage done.
        /// Used only with the 5 deck pool
        /// </summary>
        public mtg2.stats.ManaStat cumulativeStats = new mtg2.stats.ManaStat();

        /// <summary>
        /// Written by sumDeckManaCosts: costSummary keeps the weighted totals including generic
        /// mana, colorSummary is the same totals with generic set to zero.
        /// </summary>
        public ManaShard colorSummary = new ManaShard(0, 0, 0, 0, 0, 0, 0, 0, 0);

        public ManaShard costSummary = new ManaShard(0, 0, 0, 0, 0, 0, 0, 0, 0);

        public mtg3.ColorCoverage ccc;

        /// <summary>
        /// Copied by reference in deepCopy, so a copy and its source share one decider object.
        /// </summary>
        public MulliganDecider mulliganDecider;

        /// <summary>
        /// Share of each colour in colorSummary, set by sumDeckManaCosts and read by autoAddLands
        /// to split new basic lands among colours.
        /// </summary>
        public double colorRed = 0;
        public double colorGreen = 0;
        public double colorBlue = 0;
        public double colorBlack = 0;
        public double colorWhite = 0;
        public double colorColorless = 0;

        #endregion

        #region constructors



        /// <summary>
        /// Leaves cards, cardsDrawn and sideboard as new empty lists and backupList,
        /// backupListSideBoard, dpr and mulliganDecider null until they are set.
        /// </summary>
        public Deck()
        {


        }


        #endregion

        /// <summary>
        /// Builds a new Deck whose List objects are fresh but hold the same Card references, so
        /// reordering or removing in the copy leaves the source lists alone, while a change made to
        /// a card shows in both. dpr is rebuilt field by field, and is a new empty record when the
        /// source has none. notes, the summaries, the colour fractions and cumulativeStats are not
        /// copied and start at their defaults.
        /// </summary>
        public virtual Deck deepCopy()
        {
            Deck d = new Deck();

            d.type = type;

            d.cards = this.cards.ToList();
            d.cardsDrawn = cardsDrawn.ToList();
            d.sideboard = sideboard.ToList();

            // A null backup stays null in the copy, so backupCards on the copy takes its own
            // snapshot.
            if (backupList != null)
            {
                d.backupList = backupList.ToList();
            }

            if(backupListSideBoard != null)
            {
                d.backupListSideBoard = backupListSideBoard.ToList();
            }

            d.dpr = new DeckPerfRecord();
            if (dpr != null)
            {
                d.dpr.guid = dpr.guid;
                d.dpr.N = dpr.N;
                d.dpr.sum_X = dpr.sum_X;
                d.dpr.sum_X2 = dpr.sum_X2;
            }

            d.mulliganDecider = mulliganDecider;

            d.numberCreatures = numberCreatures;
            d.numberLands = numberLands;
            d.initial_size = initial_size;
            d.sumWinPercent = sumWinPercent;


            return d;
        }

        /// <summary>
        /// only constructs the backup once
        /// </summary>
        public virtual List<Card> backupCards()
        {
            // Each backup list is built only while it is null, from Card.quickCopy of every card,
            // so later calls return the first snapshot even after cards or sideboard change; to
            // take a new one, set the field to null first. Only the main-deck backup is returned.
            if (backupList == null)
            {
                backupList = new List<Card>();
                backupList.Clear();
                foreach (var c in cards)
                {
                    backupList.Add(Card.quickCopy(c));
                }
            }

            if (backupListSideBoard == null)
            {
                backupListSideBoard = new List<Card>();
                backupListSideBoard.Clear();
                foreach (var c in sideboard)
                {
                    backupListSideBoard.Add(Card.quickCopy(c));
                }
            }
            return backupList;
        }

        /// <summary>
        /// Returns the count of all the cards in the deck even SB
        /// </summary>
        public int totalCardCount()
        {
            // Main deck and sideboard sizes added; cardsDrawn is not counted.
            return cards.Count + sideboard.Count;
        }


        #region Statistical functions
        /// <summary>
        /// Mean of the recorded scores, taken from the running sums in dpr, which must be set.
        /// Example: sum_X 30 over N 5 gives 6.
        /// </summary>
        public double mean_score()
        {
            return dpr.sum_X / dpr.N;
        }

        /// <summary>
        /// Sample variance from running sums, algebraically (sum_X2 - sum_X*sum_X/N)/(N-1), so it
        /// needs N of at least 2. Example: scores 2 and 4 give N 2, sum_X 6 and sum_X2 20, hence
        /// 20/1 - (6/1)*(6/2) = 2.
        /// </summary>
        public double variance_of_score()
        {
            return (dpr.sum_X2 / (dpr.N - 1) - (dpr.sum_X / (dpr.N - 1)) * (dpr.sum_X / dpr.N));
        }

        #endregion

        #region MANA CALCS

        /// <summary>
        /// Count the number of each manacost and look for basing the color pie
        /// </summary>
        public virtual ManaShard sumDeckManaCosts()
        {
            // With an empty main deck the whole computation, counts included, comes from the
            // sideboard instead.
            if (cards.Count() == 0)
                return sumDeckManaCosts_Sideboard();

            // Both counts restart here, so each call replaces their values rather than adding to
            // them.
            numberCreatures = numberLands = 0;
            ManaShard manaSum = new ManaShard(0, 0, 0, 0, 0, 0, 0, 0, 0);
            foreach (Card c in cards)
            {
                if (c.isLand)
                {
                    numberLands++;
                }
                else
                {
                    // Each non-land cost is added (8 - maxGeneric + 1) times, so cheaper costs
                    // weigh more: a maxGeneric of 2 gives 7 additions, 8 gives one, and anything
                    // above 8 gives none because the loop bound goes negative. Lands and cards
                    // with a null cost add nothing.
                    int maxGen = 8;
                    if (c.cost != null)
                    {
                        int c1 = maxGen - c.cost.maxGeneric();
                        for (int i = 0; i <= c1; i++)
                            manaSum.addManaShard(c.cost);
                    }
                }
                // Counted for lands and non-lands alike, so a creature that is also a land adds to
                // both counts.
                if (c.isCreature) numberCreatures++;
            }
            // costSummary keeps generic mana; colorSummary zeroes it, and colorCount is whatever
            // maxGeneric() then reports for colorSummary, used as the divisor for every colour
            // fraction below.
            costSummary = manaSum.copyMe();
            colorSummary = manaSum.copyMe();
            colorSummary.generic = 0;
            int colorCount = colorSummary.maxGeneric();

            // Each fraction is a colour's weighted count over colorCount. Example: r 12 and g 4
            // with a colorCount of 16 give colorRed 0.75 and colorGreen 0.25.
            colorRed = ((double)colorSummary.r) / colorCount;
            colorGreen = ((double)colorSummary.g) / colorCount;
            colorBlue = ((double)colorSummary.u) / colorCount;
            colorBlack = ((double)colorSummary.b) / colorCount;
            colorWhite = ((double)colorSummary.w) / colorCount;
            colorColorless = ((double)colorSummary.c) / colorCount;

            return manaSum;
        }

        /// <summary>
        /// Count the number of each manacost and look for basing the color pie
        /// </summary>
        public virtual ManaShard sumDeckManaCosts_Sideboard()
        {
            // Same computation as sumDeckManaCosts, always over sideboard; it overwrites the same
            // count, summary and colour fields that the main-deck version writes.
            numberCreatures = numberLands = 0;
            ManaShard manaSum = new ManaShard(0, 0, 0, 0, 0, 0, 0, 0, 0);
            foreach (Card c in sideboard)
            {
                if (c.isLand)
                {
                    numberLands++;
                }
                else
                {
                    int maxGen = 8;
                    if (c.cost != null)
                    {
                        int c1 = maxGen - c.cost.maxGeneric();
                        for (int i = 0; i <= c1; i++)
                            manaSum.addManaShard(c.cost);
                    }
                }
                if (c.isCreature) numberCreatures++;
            }
            costSummary = manaSum.copyMe();
            colorSummary = manaSum.copyMe();
            colorSummary.generic = 0;
            int colorCount = colorSummary.maxGeneric();

            colorRed = ((double)colorSummary.r) / colorCount;
            colorGreen = ((double)colorSummary.g) / colorCount;
            colorBlue = ((double)colorSummary.u) / colorCount;
            colorBlack = ((double)colorSummary.b) / colorCount;
            colorWhite = ((double)colorSummary.w) / colorCount;
            colorColorless = ((double)colorSummary.c) / colorCount;

            return manaSum;
        }
        #endregion

        /// <summary>
        /// Appends deep copies of every card in fresh, creature or not, to this deck in fresh's
        /// order after sorting by damage. Returns -1 for the deck itself, 0 when there is no room
        /// and removeWeakest is off, and otherwise the number of cards appended. Both decks are
        /// sorted and recounted as a side effect.
        /// </summary>
        public virtual int autoAddCreatures(Deck fresh, int maxCount, bool removeWeakest)
        {
            // Adding to cards while enumerating the same list as fresh.cards would throw, so a
            // deck never merges into itself.
            if (this == fresh)
                return -1;

            int countAdded = 0;

            SortByPlayerDamageDesc();//to help get rid of weak creatures
            fresh.SortByPlayerDamageDesc();//to correctly pick up the creature stats

            sumDeckManaCosts();//have stats for creature count
            fresh.sumDeckManaCosts();

            // diff can be zero or negative. With removeWeakest set, the loop still runs and adds
            // every card from fresh; from diff on, each one puts out a weaker card of this deck.
            int diff = maxCount - numberCreatures;

            // Example: maxCount 20 with 18 creatures gives diff 2; with removeWeakest off, the
            // loop appends two cards and returns 2 at the check below.
            if (!removeWeakest && diff <= 0)
                return 0;

            int startNum = numberCreatures;
            foreach (Card c in fresh.cards)
            {
                cards.Add(c.deepCopy());
                countAdded++;

                if (countAdded >= diff && !removeWeakest)
                    return countAdded;

                if (countAdded >= diff && removeWeakest)
                {
                    // This deck's own cards come before the appended ones, sorted, so the last of
                    // them is the weakest; it makes way for c when it dealt less.
                    int weakest = cards.Count - countAdded - 1;
                    if (weakest >= 0 && cards[weakest].stats.sumDamageToOpponent < c.stats.sumDamageToOpponent)
                    {
                        cards.RemoveAt(weakest);
                    }
                }
            }
            return countAdded;
        }





        /// <summary>
        /// Splits cards into non-lands and lands, keeps the non-lands in order and then sorts lands
        /// by name: the six basic names are dropped either way, while other lands go back to the
        /// end of cards when keepNonBasics is set and move to sideboard otherwise. Returns how many
        /// cards left the main deck. Example: 60 cards with 20 basics and 4 other lands return 20
        /// with keepNonBasics and 24 without.
        /// </summary>
        public virtual int removeAllLands_Mainboard(bool keepNonBasics)
        {
            int originalNumber = cards.Count();
            List<Card> nonLands = cards.Where(c => !c.isLand).ToList<Card>();
            List<Card> lands = cards.Where(c => c.isLand).ToList<Card>();
            cards = nonLands;

            // Set to zero even when non-basic lands stay; call countLands or sumDeckManaCosts for
            // the real count.
            numberLands = 0;

            if (keepNonBasics)
            {
                foreach (Card l in lands)
                {
                    // The colourless basic is named "Waste", as in Deck.Waste; a land named
                    // "Wastes" is treated as non-basic.
                    if (!(l.name.Equals("Forest")) && !(l.name.Equals("Plains")) && !(l.name.Equals("Island")) && !(l.name.Equals("Swamp")) && !(l.name.Equals("Mountain")) && !(l.name.Equals("Waste")))
                    {
                        cards.Add(l);
                    }
                }
            }
            else
            {
                foreach (Card l in lands)
                {
                    if (!(l.name.Equals("Forest")) && !(l.name.Equals("Plains")) && !(l.name.Equals("Island")) && !(l.name.Equals("Swamp")) && !(l.name.Equals("Mountain")) && !(l.name.Equals("Waste")))
                    {
                        sideboard.Add(l);
                    }
                }
            }
            return originalNumber - cards.Count();
        }
        /// <summary>
        /// Same split on sideboard: non-lands stay first, non-basic lands are appended after them
        /// and basics are dropped, and the number dropped is returned. It also zeroes numberLands,
        /// the same field the main-deck counters write.
        /// </summary>
        public virtual int removeAll_Basic_Lands_Sideboard()
        {
            int originalNumber = sideboard.Count();
            List<Card> nonLands = sideboard.Where(c => !c.isLand).ToList<Card>();
            List<Card> lands = sideboard.Where(c => c.isLand).ToList<Card>();
            sideboard = nonLands;

            numberLands = 0;

            foreach (Card l in lands)
            {
                if (!(l.name.Equals("Forest")) && !(l.name.Equals("Plains")) && !(l.name.Equals("Island")) && !(l.name.Equals("Swamp")) && !(l.name.Equals("Mountain")) && !(l.name.Equals("Waste")))
                {
                    sideboard.Add(l);
                }
            }
            return originalNumber - sideboard.Count();
        }
        /// <summary>
        /// Keeps only sideboard cards that have mana modes and returns the rest in their previous
        /// order; after the call they are in neither list unless the caller places them.
        /// </summary>
        public virtual List<Card> removeAll_NonMana_Sideboard()
        {
            int originalNumber = sideboard.Count();

            List<Card> manaCards = sideboard.Where(c => c.hasManaModes()).ToList<Card>();
            List<Card> nonManaCards = sideboard.Where(c => !c.hasManaModes()).ToList<Card>();
            sideboard = manaCards;

            return nonManaCards;
        }
        /// <summary>
        /// Takes the colour pie from sumDeckManaCosts, which uses the main deck or the sideboard
        /// itself when the main deck is empty. Every sideboard card whose cost shows a colour that
        /// pieMissingColors reports as absent from that pie is removed and returned. Cards with a
        /// null cost stay.
        /// </summary>
        public List<Card> removeOffColorsFromSideboard()
        {
            ManaShard manaPie = sumDeckManaCosts();

            List<Card> offColorCards = new List<Card>();

            foreach (Card c in sideboard)
            {

                if (c.cost != null)
                {
                    if (ManaShard.pieMissingColors(manaPie.pieColors(), c.cost.pieColors()) > 0)
                    {
                        offColorCards.Add(c);
                    }
                }

            }
            // Removal waits until the scan ends because changing a List while a foreach walks it
            // throws InvalidOperationException.
            foreach (Card c in offColorCards)
            {
                sideboard.Remove(c);
            }

            return offColorCards;
        }

        /// <summary>
        /// Tops up each basic land in the sideboard to goal copies, counted by exact name, and
        /// returns how many were added. With onlyMainboardColors, a colour whose weighted total
        /// from sumDeckManaCosts is zero or less gets none: g for Forest, w for Plains, u for
        /// Island, b for Swamp, r for Mountain and c for the colourless land. The passed Card
        /// objects are added repeatedly, not copied. Example: goal 4 with one Forest present adds
        /// three references to forest.
        /// </summary>
        public int addMinimumLandsToSideboard(int goal, bool onlyMainboardColors, Card mountain, Card forest, Card plains, Card island, Card swamp, Card wastes)
        {
            ManaShard s = sumDeckManaCosts();

            int landsAdded = 0;

            // If the sideboard already holds goal or more, g is zero or negative and the loop adds
            // nothing.
            int g = goal - containsCardByName_Sideboard("Forest");
            if (onlyMainboardColors)
            {
                if (s.g <= 0)
                    g = 0;
            }
            for (int a = 0; a < g; a++)
            {
                sideboard.Add(forest);
                landsAdded++;
            }

            int w = goal - containsCardByName_Sideboard("Plains");
            if (onlyMainboardColors)
            {
                if (s.w <= 0)
                    w = 0;
            }
            for (int a = 0; a < w; a++)
            {
                sideboard.Add(plains);
                landsAdded++;
            }
            int u = goal - containsCardByName_Sideboard("Island");
            if (onlyMainboardColors)
            {
                if (s.u <= 0)
                    u = 0;
            }
            for (int a = 0; a < u; a++)
            {
                sideboard.Add(island);
                landsAdded++;
            }
            int b = goal - containsCardByName_Sideboard("Swamp");
            if (onlyMainboardColors)
            {
                if (s.b <= 0)
                    b = 0;
            }
            for (int a = 0; a < b; a++)
            {
                sideboard.Add(swamp);
                landsAdded++;
            }
            int m = goal - containsCardByName_Sideboard("Mountain");
            if (onlyMainboardColors)
            {
                if (s.r <= 0)
                    m = 0;
            }
            for (int a = 0; a < m; a++)
            {
                sideboard.Add(mountain);
                landsAdded++;
            }
            int wt = goal - containsCardByName_Sideboard("Waste");
            if (onlyMainboardColors)
            {
                if (s.c <= 0)
                    wt = 0;
            }
            for (int a = 0; a < wt; a++)
            {
                sideboard.Add(wastes);
                landsAdded++;
            }

            return landsAdded;

        }


        /// <summary>
        /// Turns a size target into a land percentage that counts every empty slot as a land, then
        /// lets autoAddLands add the basics and returns its result. Example: 40 cards with 16 lands
        /// and a target of 60 give diff 20 and (16 + 20) / 60 * 100 = 60 percent, so autoAddLands
        /// aims at 36 lands, 20 of them new.
        /// </summary>
        public virtual double fillEmptySlots_WithLand(int decksizeTarget, Card mountain, Card forest, Card plains, Card island, Card swamp, Card wastes)
        {
            int countLandsInDeck = 0;
            foreach (Card c in cards)
            {
                if (c.isLand)
                    countLandsInDeck++;
            }

            int cardCount = cards.Count();
            int diff = decksizeTarget - cardCount;

            double percentLands = (countLandsInDeck + diff) * 1.0 / decksizeTarget * 100;

            return autoAddLands(percentLands, decksizeTarget, mountain, forest, plains, island, swamp, wastes);
        }

        /// <summary>
        /// Adds basic lands until lands make up targetPercent (0 to 100) of the deck, splitting
        /// them by the colour fractions that sumDeckManaCosts sets. The land goal is relative to
        /// the current non-lands: lands per non-land is p/(1-p), and the total is rounded up.
        /// Returns 0 after adding. When the deck already holds more than the target share of
        /// targetDeckSize, it adds nothing and returns target minus current share as a negative
        /// fraction.
        /// </summary>
        public virtual double autoAddLands(double targetPercent, int targetDeckSize, Card mountain, Card forest, Card plains, Card island, Card swamp, Card wastes)
        {
            sumDeckManaCosts();
            targetPercent = targetPercent / 100;
            numberLands = 0;
            numberCreatures = 0;
            ManaShard manaShard = new ManaShard(0, 0, 0, 0, 0, 0, 0, 0, 0);
            foreach (Card c in this.cards)
            {
                if (c.isLand)
                {
                    numberLands++;
                    if (c.getManaModes() != null)
                    {
                        manaShard.addManaShard(c.getManaModes()[0].manaProduced);
                    }
                }

                if (c.isCreature)
                {
                    this.numberCreatures++;
                }
            }

            double retVal = 0;


            double currentPercent = 0;


            if (numberLands > 0)
            {
                currentPercent = ((double)numberLands / targetDeckSize);
            }
            if (currentPercent > targetPercent)
            {
                return targetPercent - currentPercent; ;
            }

            double landsPerNonLand = targetPercent / (1 - targetPercent);
            int nonLandCount = this.cards.Count - numberLands;
            int targetLandCount = (int)Math.Ceiling(landsPerNonLand * nonLandCount);
            int toBeAdded = targetLandCount - numberLands;
            // Each colour gets its share of toBeAdded rounded up, so the sum can exceed toBeAdded.
            // Example: toBeAdded 10 with colorRed 0.55 and colorGreen 0.45 gives 6 and 5, one too
            // many.
            int mountainOut = (int)Math.Ceiling(colorRed * toBeAdded);
            int forestOut = (int)Math.Ceiling(colorGreen * toBeAdded);
            int islandOut = (int)Math.Ceiling(colorBlue * toBeAdded);
            int swampOut = (int)Math.Ceiling(colorBlack * toBeAdded);
            int plainsOut = (int)Math.Ceiling(colorWhite * toBeAdded);
            int wastesOut = (int)Math.Ceiling(colorColorless * toBeAdded);
            int summedColors = forestOut + mountainOut + islandOut + swampOut + plainsOut + wastesOut;
            int diff = summedColors - toBeAdded;
            // The excess is trimmed by at most one land per colour, in the order Mountain, Forest,
            // Island, Swamp, Plains, colourless, and never from a colour at 1 or less; in the
            // example Mountain drops to 5 for 10 in total. Any excess beyond what those colours
            // can give up remains.
            if (diff > 0)
            {
                if (mountainOut > 1)
                {
                    mountainOut--;
                    diff--;
                }

            }
            if (diff > 0)
            {
                if (forestOut > 1)
                {
                    forestOut--;
                    diff--;
                }

            }
            if (diff > 0)
            {
                if (islandOut > 1)
                {
                    islandOut--;
                    diff--;
                }

            }
            if (diff > 0)
            {
                if (swampOut > 1)
                {
                    swampOut--;
                    diff--;
                }
            }
            if (diff > 0)
            {
                if (plainsOut > 1)
                {
                    plainsOut--;
                    diff--;
                }

            }
            if (diff > 0)
            {
                if (wastesOut > 1)
                {
                    wastesOut--;
                    diff--;
                }

            }

            // The same passed Card object is appended for every copy of a colour.
            for (int i = 1; i <= mountainOut; i++)
            {
                cards.Add(mountain);
            }
            for (int i = 1; i <= forestOut; i++)
            {
                cards.Add(forest);
            }
            for (int i = 1; i <= islandOut; i++)
            {
                cards.Add(island);
            }
            for (int i = 1; i <= swampOut; i++)
            {
                cards.Add(swamp);
            }
            for (int i = 1; i <= plainsOut; i++)
            {
                cards.Add(plains);
            }
            for (int i = 1; i <= wastesOut; i++)
            {
                cards.Add(wastes);
            }


            return retVal;
        }

        /// <summary>
        /// Each read builds a new land Card with one mana mode and Nick "R", so two reads give two
        /// separate objects. Forest, Island, Swamp, Plains and Waste follow the same pattern, each
        /// with its own id, produced shard, Nick and name.
        /// </summary>
        public static Card Mountain
        {
            get
            {
                Card c = new Card();

                c.id = 1134;

                c.isLand = true;
                ManaMode mm = new ManaMode();
                mm.activationCosts = new ManaMode.Cost[1];
                mm.manaProduced = new ManaShard(1, 0, 0, 0, 0, 0, 0, 0, 0);
                c.setManaMode(mm);
                c.setCanManaTap(true);
                c.Nick = "R";
                c.name = "Mountain";
                return c;
            }
        }

        public static Card Forest
        {
            get
            {
                Card c = new Card();

                c.id = 1071;

                c.isLand = true;
                ManaMode mm = new ManaMode();
                mm.activationCosts = new ManaMode.Cost[1];
                mm.manaProduced = new ManaShard(0, 1, 0, 0, 0, 0, 0, 0, 0);
                c.setManaMode(mm);
                c.setCanManaTap(true);
                c.Nick = "G";
                c.name = "Forest";
                return c;
            }
        }

        public static Card Island
        {
            get
            {
                Card c = new Card();

                c.id = 1107;

                c.isLand = true;
                ManaMode mm = new ManaMode();
                mm.activationCosts = new ManaMode.Cost[1];
                mm.manaProduced = new ManaShard(0, 0, 0, 1, 0, 0, 0, 0, 0);
                c.setManaMode(mm);
                c.setCanManaTap(true);
                c.Nick = "U";
                c.name = "Island";
                return c;
            }
        }

        public static Card Swamp
        {
            get
            {
                Card c = new Card();

                c.id = 1199;

                c.isLand = true;
                ManaMode mm = new ManaMode();
                mm.activationCosts = new ManaMode.Cost[1];
                mm.manaProduced = new ManaShard(0, 0, 0, 0, 1, 0, 0, 0, 0);
                c.setManaMode(mm);
                c.setCanManaTap(true);
                c.Nick = "B";
                c.name = "Swamp";
                return c;
            }
        }

        public static Card Plains
        {
            get
            {
                Card c = new Card();

                c.id = 421;

                c.isLand = true;
                ManaMode mm = new ManaMode();
                mm.activationCosts = new ManaMode.Cost[1];
                mm.manaProduced = new ManaShard(0, 0, 1, 0, 0, 0, 0, 0, 0);
                c.setManaMode(mm);
                c.setCanManaTap(true);
                c.Nick = "W";
                c.name = "Plains";
                return c;
            }
        }

        public static Card Waste
        {
            get
            {
                Card c = new Card();

                c.id = 772;

                c.isLand = true;
                ManaMode mm = new ManaMode();
                mm.activationCosts = new ManaMode.Cost[1];
                mm.manaProduced = new ManaShard(0, 0, 0, 0, 0, 1, 0, 0, 0);
                c.setManaMode(mm);
                c.setCanManaTap(true);
                c.Nick = "C";
                c.name = "Waste";
                return c;
            }
        }

        /// <summary>
        /// Exact, case-sensitive name match over the main deck; returns the number of copies, or 0
        /// when there are none.
        /// </summary>
        public virtual int containsCardByName_MainDeck(string name)
        {
            int count = 0;
            foreach (Card i in cards)
            {
                if (i.name.Equals(name))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Same count over sideboard; addMinimumLandsToSideboard uses it to see how many basic
        /// lands are already there.
        /// </summary>
        public virtual int containsCardByName_Sideboard(string name)
        {
            int count = 0;
            foreach (Card i in sideboard)
            {
                if (i.name.Equals(name))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Collects main-deck cards whose types match any flag set in cardT. A card is added once
        /// for each flag it matches, so an artifact creature requested with both artifact and
        /// creature set appears twice. The enchantment flag also picks up auras.
        /// </summary>
        public List<Card> containsCardByBitMask(Constants.Card.Type cardT)
        {
            var cardList = new List<Card>();


            foreach (Card i in cards)
            {
                if ((((int)cardT) & (int)Constants.Card.Type.artifact) != 0 && i.isArtifact)
                {
                    cardList.Add(i);
                }
                if ((((int)cardT) & (int)Constants.Card.Type.creature) != 0 && i.isCreature)
                {
                    cardList.Add(i);
                }
                if ((((int)cardT) & (int)Constants.Card.Type.enchantment) != 0 && (i.isEnchantment || i.isAura))
                {
                    cardList.Add(i);
                }
                if ((((int)cardT) & (int)Constants.Card.Type.instant) != 0 && i.isInstant)
                {
                    cardList.Add(i);
                }
                if ((((int)cardT) & (int)Constants.Card.Type.sorcery) != 0 && i.isSorcery)
                {
                    cardList.Add(i);
                }
                if ((((int)cardT) & (int)Constants.Card.Type.land) != 0 && i.isLand)
                {
                    cardList.Add(i);
                }
                if ((((int)cardT) & (int)Constants.Card.Type.token) != 0 && i.isToken)
                {
                    cardList.Add(i);
                }
            }
            return cardList;
        }

        #region EVOLUTION FUNCTIONALITY
        /// <summary>
        /// 
        /// </summary>
        /// <param name="lands">number of lands to keep</param>
        /// <param name="evolveNumber">number of cards to remove</param>
        /// <param name="allCards">all the cards to try to fill into the deck</param>
        public virtual void evolve(int lands, int evolveNumber, List<Card> allCards, int maxSingleCard)
        {
            // Sorts by damage to the opponent, then walks from the end, where the least damaging
            // cards are, and skips cards with mana modes. Each card it reaches is replaced by a
            // deep copy of a random card from allCards. Up to 100 draws look for a creature with
            // fewer than maxSingleCard copies in the main deck; if none is found, the hundredth
            // draw is used whatever it is. It stops after evolveNumber replacements; with
            // evolveNumber zero or below, every non-mana card is replaced.
            SortByPlayerDamageDesc();
            Random rnd = new Random();
            int numCard = allCards.Count;
            int count = 0;
            for (int i = cards.Count - 1; i >= 0; i--)
            {
                if (cards[i].hasManaModes() == true)
                {
                    //next
                }
                else
                {
                    int tries = 0;
                    int rndNumber = 0;
                    Card cardRnd = null;

                    for (int a = 0; a < 100; a++)
                    {
                        tries++;
                        rndNumber = rnd.Next(numCard);
                        cardRnd = allCards[rndNumber];
                        if (cardRnd.isCreature && maxSingleCard > containsCardByName_MainDeck(cardRnd.name))
                        {
                            break;
                        }
                    }

                    // Replacing in place keeps the deck size unchanged.
                    cards[i] = cardRnd.deepCopy();
                    cardRnd = null;
                    count = count + 1;
                    if (count == evolveNumber)
                    {
                        Console.WriteLine();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="lands">number of lands to keep</param>
        /// <param name="evolveNumber">number of cards to remove</param>
        /// <param name="allCards">all the cards to try to fill into the deck</param>
        public virtual void evolveRandomly(int lands, int evolveNumber, List<Card> allCards, int maxSingleCard)
        {
            // Drops basic lands first while keeping other lands, then replaces evolveNumber random
            // positions among the remaining cards with quick copies of random creatures, using the
            // same 100-draw search as evolve. Positions are drawn independently, so one slot can
            // be replaced more than once, and cards with mana modes are not protected.
            removeAllLands_Mainboard(true);

            Random rnd2 = new Random();
            int numCard = allCards.Count;
            int numberOfCards = cards.Count;

            for (int i = 0; i < evolveNumber; i++)
            {
                // numberOfCards is read once, after land removal; replacements keep that size.
                int rndIndex = rnd2.Next(numberOfCards);
                Card cardToBeRemoved = cards[rndIndex];

                int tries = 0;
                int rndNumber = 0;
                Card cardRnd = null;
                for (int a = 0; a < 100; a++)
                {
                    tries++;
                    rndNumber = rnd2.Next(numCard);
                    cardRnd = allCards[rndNumber];
                    if (cardRnd.isCreature && maxSingleCard > containsCardByName_MainDeck(cardRnd.name))
                    {
                        break;
                    }
                }

                cards[rndIndex] = Card.quickCopy(cardRnd);
                cardRnd = null;

            }
        }
        #endregion
        #region DECK MANIPULATION

        /// <summary>
        /// shuffle the list of cards
        /// </summary>
        public virtual void shuffle(int num)
        {
            // Pass count is clamped to at most 5. A negative count becomes 1, while 0 stays 0 and
            // leaves the order unchanged. Example: shuffle(9) runs five passes.
            if (num < 0)
                num = 1;
            if (num > 5)
                num = 5;
            for (int i = 0; i < num; i++)
            {
                ShuffleTheList(cards);
            }

        }


        /// <summary>
        /// Shared by every ShuffleTheList call.
        /// </summary>
        static Random rng = new System.Random();

        /// <summary>
        /// In-place Fisher-Yates shuffle: walking down from the last index, each position swaps
        /// with a random index at or below it. Example with three items: position 2 swaps with one
        /// of 0 to 2, then position 1 swaps with 0 or 1. Lists of 0 or 1 items are left as they
        /// are.
        /// </summary>
        public static void ShuffleTheList<T>(IList<T> list)
        {
            int pNumber = list.Count;
            while (pNumber > 1)
            {
                pNumber--;
                int i = rng.Next(pNumber + 1);
                T value = list[i];
                list[i] = list[pNumber];
                list[pNumber] = value;
            }
        }

        /// <summary>
        /// Counts lands in the main deck and stores the result in numberLands as well as returning
        /// it.
        /// </summary>
        public virtual int countLands()
        {
            int count = 0;
            foreach (Card i in cards)
            {
                if (i.isLand == true)
                {
                    count += 1;
                }
            }
            this.numberLands = count;
            return count;
        }

        /// <summary>
        /// Appends someCards to the end of cards in their given order, then empties the caller's
        /// list, and returns the new size. A null list adds nothing.
        /// </summary>
        public virtual int putBottom(List<Card> someCards)
        {
            if (someCards == null)
                return cards.Count;

            foreach (Card i in someCards)
            {
                cards.Add(i);
            }
            someCards.Clear();
            return cards.Count;
        }

        /// <summary>
        /// Inserting each card at index 0 reverses the group: given a, b, c, the top becomes c,
        /// then b, then a. The caller's list is emptied and the new size returned.
        /// </summary>
        public virtual int putTop(List<Card> someCards)
        {
            if (someCards == null)
                return cards.Count;

            foreach (Card i in someCards)
            {
                cards.Insert(0, i);
            }
            someCards.Clear();

            return cards.Count;
        }


        /// <summary>
        /// Removes and returns the first card whose name equals search, or returns null. The return
        /// right after Remove keeps the foreach from continuing over the changed list.
        /// </summary>
        public virtual Card tutorFor(string search)
        {
            foreach (Card i in cards)
            {
                if (i.name == search)
                {
                    cards.Remove(i);
                    return i;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns references to the top num cards without removing them. A negative num or an
        /// empty deck gives null, a num above the size is cut to the size, and 0 gives an empty
        /// list.
        /// </summary>
        public virtual List<Card> look(int num)
        {
            if (num < 0)
                return null;
            if (cards.Count == 0)
                return null;
            if (num > cards.Count)
                num = cards.Count;
            List<Card> looked = new List<Card>();

            for (int i = 0; i < num; i++)
            {
                looked.Add(cards[i]);
            }

            return looked;
        }


        /// <summary>
        /// Get theoretical max mana count from lands/mana artifacts
        /// Ignores converted mana symbols from creatures
        /// </summary>
        public virtual ManaShard MaxTheoreticalMana
        {
            // Sums mana from manaProduced without activating anything.
            get { return getMaxMana(false, true, true, true); }
        }

        /// <summary>
        /// Get actual mana count (will reset TAP UNTAP)
        /// </summary>
        public virtual ManaShard MaxRealMana
        {
            // Goes through activate() on each usable card, unlike MaxTheoreticalMana.
            get { return getMaxMana(true, true, true, true); }
        }










        /// <summary>
        /// This only applies to lands/artifacts right now
        /// </summary>
        public virtual ManaShard getMaxMana(bool actuallyTapForMana, bool lands, bool creatures, bool artifacts)
        {
            // Only a BOARD deck yields mana; every other type returns an all-zero shard. On a
            // board, each untapped card that canTapForMana contributes its first mana mode, either
            // through activate() or through its manaProduced value.
            ManaShard retv = new ManaShard(0, 0, 0, 0, 0, 0, 0, 0, 0);

            switch (this.type)
            {
                case DeckType.BOARD:
                    int size = cards.Count;
                    for (int i = 0; i < size; i++)
                    {
                        Card c = cards.ElementAt(i);

                        if (c.canTapForMana() && c.isTapped == false)
                        {
                            if (actuallyTapForMana)
                            {
                                retv.addManaShard(c.getManaModes()[0].activate());
                                // When activating changes the board's size, i is stepped back and
                                // size refreshed, so the card that now sits at position i is
                                // visited on the next pass instead of being skipped.
                                if (cards.Count != size)
                                {
                                    i--; size = cards.Count;
                                }
                            }
                            else
                            {
                                retv.addManaShard(c.getManaModes()[0].manaProduced);
                            }
                        }
                    }
                    break;
            }

            return retv;
        }

        /// <summary>
        /// Removes and returns the card at index num, or returns null for an index outside 0 to
        /// Count-1. Remove takes out the first occurrence of that object, which is the card at num
        /// unless the same instance also appears earlier in the list.
        /// </summary>
        public virtual Card drawParticularCard(int num)
        {
            if (num < 0)
                return null;
            if (num >= cards.Count)
                return null;

            Card i = cards[num];
            cards.Remove(i);
            return i;
        }

        /// <summary>
        /// Builds a DECKLIST of quick copies of deckToCopy's cards; this deck itself is not read. A
        /// card is kept when its cost is null or has maxGeneric at most maxCMC and isPlayable
        /// accepts it against filter. Null or empty input returns null.
        /// </summary>
        public virtual Deck deepCopyFiltered(Deck deckToCopy, ManaShard filter, int maxCMC)
        {
            if (deckToCopy == null)
                return null;
            if (deckToCopy.cards.Count == 0)
                return null;
            Deck returnDeck = new Deck();


            returnDeck.type = DeckType.DECKLIST;

            // This writes to the caller's filter object, which keeps generic 20 after the call.
            filter.generic = 20; //she lets you do is free! 

            Card c;
            int tot = deckToCopy.cards.Count;
            var l = new List<Card>();

            for (int i = 0; i < tot; i++)
            {
                c = deckToCopy.cards[i];
                if (c.cost == null || c.cost.maxGeneric() <= maxCMC)
                {

                    if (c.isPlayable(filter, false))
                    {
                        returnDeck.cards.Add(Card.quickCopy(c));
                    }

                }
            }

            return returnDeck;
        }

        /// <summary>
        /// Appends deckToCopy's Card references, not copies, to this deck's cards, so both decks
        /// then share those objects. Null or empty input returns null and adds nothing.
        /// </summary>
        public virtual List<Card> copyTheCards(Deck deckToCopy)
        {
            if (deckToCopy == null)
                return null;
            if (deckToCopy.cards.Count == 0)
                return null;

            int tot = deckToCopy.cards.Count;
            List<Card> retl = new List<Card>();
            for (int i = 0; i < tot; i++)
            {
                cards.Add(deckToCopy.cards[i]);
            }

            return retl;
        }

        /// <summary>
        /// Draw cards from the top - the hand doesn't change
        /// </summary>
        public virtual List<Card> draw(int num)
        {
            // Takes num cards from index 0, the top, and returns them in draw order. The draw is
            // all or nothing: num above the size returns null and removes nothing, and num 0
            // returns an empty list.
            if (num < 0)
                return null;
            if (num > cards.Count)
                return null;

            List<Card> drwn = new List<Card>();

            for (int i = 0; i < num; i++)
            {
                drwn.Add(cards[0]);
                cards.RemoveAt(0);
            }
            return drwn;
        }

        /// <summary>
        /// Moves cards from the other deck's top into this one, as from library into hand.
        /// cardsDrawn is cleared before the null check, so after a refused draw it is empty and the
        /// result is 0.
        /// </summary>
        public virtual int drawFrom(Deck deckToDrawCardsFrom, int num)
        {
            List<Card> drwn = deckToDrawCardsFrom.draw(num);
            cardsDrawn.Clear();

            if (drwn == null)
                return 0;

            foreach (Card c in drwn)
            {
                cards.Add(c);
                cardsDrawn.Add(c);
            }

            return drwn.Count;
        }

        /// <summary>
        /// A positive coutnersDoNotUntap skips the untap and counts down by one. Example: a counter
        /// of 2 keeps the card's tapped state through two calls, and the third call untaps it.
        /// </summary>
        public virtual void untapAll()
        {
            foreach (Card i in cards)
            {
                if (i.coutnersDoNotUntap <= 0)
                {
                    i.isTapped = false;
                }
                else
                {
                    i.coutnersDoNotUntap--;
                }
            }
        }

        /// <summary>
        /// Clears summoning sickness on every card in cards, whatever its other state.
        /// </summary>
        public virtual void removeSummonSickAll()
        {
            foreach (Card i in cards)
            {
                i.hasSummoningSickness = false;
            }
        }

        #endregion

        #region STATS FUNCTIONALITY



        /// <summary>
        /// Resets per-game tracking on each main-deck card: its simple stats, drawn and played
        /// flags, turns, play count, and whatever Card.clear resets. Sideboard cards are left as
        /// they are.
        /// </summary>
        public virtual void clearSimpleStats()
        {
            foreach (var card in cards)
            {
                card.stats.clearSimpleStats();
                card.wasDrawnInGame = false;
                card.turnDrawnInGame = 0;
                card.turnPlayedInGame = 0;
                card.WasPlayedInGame = false;
                card.wasPlayedInGameCount = 0;
                card.clear();
                
            }
        }

        public virtual void recordAllStats()
        {
            foreach (Card i in cards)
            {
                var s = i.WasPlayedInGame;
                var t = i.stats.sumCombatDamageDealt;
            }
        }


        /// <summary>
        /// Null is ignored. A later draw of the same card overwrites turnDrawnInGame with the later
        /// turn.
        /// </summary>
        public virtual void recordCardWasDrawn(Card card, int turn)
        {
            if (card == null)
                return;

            card.wasDrawnInGame = true;
            card.turnDrawnInGame = turn;
        }

        /// <summary>
        /// turnPlayedInGame adds the turn instead of storing it, so plays on turns 3 and 5 leave 8.
        /// wasPlayedInGameCount is not changed here.
        /// </summary>
        public virtual void recordCardWasPlayed(Card card, int turn)
        {
            if (card == null)
                return;

            card.WasPlayedInGame = true;
            card.turnPlayedInGame += turn;
        }




        /// <summary>
        /// Credits the damage only to the first main-deck card with that exact name; other copies
        /// get nothing, and an unknown name changes nothing.
        /// </summary>
        public virtual void recordSingleCombatDamage(string cardName, int damage)
        {
            if (cardName == null)
                return;

            foreach (Card c in cards)
            {
                if (c.name.Equals(cardName))
                {

                    c.stats.sumCombatDamageDealt += damage;
                    return;
                }
            }
            return;
        }

        /// <summary>
        /// Same first-match rule as recordSingleCombatDamage, adding to the absorbed total.
        /// </summary>
        public virtual void recordSingleCombatDefense(string cardName, int damage)
        {
            if (cardName == null)
                return;

            foreach (Card c in cards)
            {
                if (c.name.Equals(cardName))
                {

                    c.stats.sumCombatDamageAbsorbed += damage;
                    return;
                }
            }
            return;
        }

        /// <summary>
        /// card must be non-null; the damage goes to that exact object, unlike the name-based
        /// recorders above.
        /// </summary>
        public virtual void recordSinglePlayerDamage(Card card, int damage)
        {


            card.stats.sumDamageToOpponent += damage;

            return;
        }

        /// <summary>
        /// Ascending bubble sort by realOffTheStackCMC. Pass i of the nested loops carries the
        /// largest remaining cost to position count-1-i, so the loops finish the sort on their own
        /// and the do-while body runs once. Equal costs keep their order. Example: costs 3, 1, 2
        /// become 1, 3, 2 after the first comparison of pass 0 and 1, 2, 3 by the end of that pass.
        /// </summary>
        public virtual void sortByCMC()
        {
            int tries = 0;
            Card thisCard; Card nextCard;
            double thisCMC = 0; double nextCMC = 0;
            bool swapMade = false;
            int cardCount = cards.Count;
            if (cardCount <= 1) return;

            do
            {
                swapMade = false;
                tries = tries + 1;

                for (int i = 0; i < cardCount - 1; i++)
                {
                    for (int j = 1; j < (cardCount - i); j++)
                    {
                        thisCard = cards[j - 1];
                        nextCard = cards[j];
                        thisCMC = thisCard.realOffTheStackCMC();
                        nextCMC = nextCard.realOffTheStackCMC();
                        var name1 = thisCard.name;
                        var name2 = nextCard.name;

                        if (thisCMC > nextCMC)
                        {
                            cards[j - 1] = nextCard;
                            cards[j] = thisCard;
                        }
                    }
                }

            }
            while (swapMade == true);
        }

        /// <summary>
        /// Same bubble sort by stats.sumDamageToOpponent from high to low, with NaN read as 0, and
        /// ties keep their order. Afterwards the least damaging cards sit at the end of the list,
        /// where autoAddCreatures and evolve look for them.
        /// </summary>
        public virtual void SortByPlayerDamageDesc()
        {
            //FOR SORTING
            int tries = 0;
            Card thisCard; Card nextCard;
            double thisDamage = 0; double nextDamage = 0;
            bool swapMade = false;
            int cardCount = cards.Count;
            if (cardCount <= 1) return;

            do
            {
                swapMade = false;
                tries = tries + 1;

                for (int i = 0; i < cardCount - 1; i++)
                {
                    for (int j = 1; j < (cardCount - i); j++)
                    {
                        thisCard = cards[j - 1];
                        nextCard = cards[j];
                        thisDamage = thisCard.stats.sumDamageToOpponent;
                        if (double.IsNaN(thisDamage))
                            thisDamage = 0;
                        nextDamage = nextCard.stats.sumDamageToOpponent;
                        if (double.IsNaN(nextDamage))
                            nextDamage = 0;

                        var name1 = thisCard.name;
                        var name2 = nextCard.name;

                        if (thisDamage < nextDamage)
                        {
                            cards[j - 1] = nextCard;
                            cards[j] = thisCard;
                        }
                    }
                }

            }
            while (swapMade == true);
        }

        /// <summary>
        /// Prints one line for each main-deck card with any player or combat damage; cards with
        /// both at zero are left out. Always returns 1.
        /// </summary>
        public virtual int printDebugCardStats()
        {
            int sumDamageToOpponent = 0, sumCombatDamageDealt = 0;
            Console.WriteLine("======DEBUG STATS:======");


            foreach (Card i in this.cards)
            {

                sumDamageToOpponent = i.stats.sumDamageToOpponent;
                sumCombatDamageDealt = i.stats.sumCombatDamageDealt;

                if (sumDamageToOpponent + sumCombatDamageDealt > 0)
                {
                    Console.WriteLine("|" + i.name + ":" + i.stats.sumDamageToOpponent + " (combat = " + i.stats.sumCombatDamageDealt + ")");
                }

            }

            return 1;
        }



        /// <summary>
        /// Writes played non-land cards in dark cyan with their play count, followed by red damage
        /// totals when they dealt any. Drawn but unplayed non-lands appear in gray, and lands and
        /// undrawn cards are not shown. It then prints the mana curve and returns 1, leaving the
        /// console foreground colour changed.
        /// </summary>
        public virtual int printAllCardStats()
        {


            double sumDamageToOpponent = 0, sumCombatDamageDealt = 0;
            Console.WriteLine("======CARD STATS:======");
            foreach (Card i in this.cards)
            {
                if (!i.isLand && i.WasPlayedInGame)
                {
                    sumDamageToOpponent = i.stats.sumDamageToOpponent;
                    sumCombatDamageDealt = i.stats.sumCombatDamageDealt;
                    Console.ForegroundColor = ConsoleColor.DarkCyan;
                    Console.Write(i.name + "(" + i.wasPlayedInGameCount + ")  ");

                    Console.ForegroundColor = ConsoleColor.Blue;
                    if (sumDamageToOpponent + sumCombatDamageDealt > 0)
                    {
                        Console.ForegroundColor = ConsoleColor.Red;
                        Console.Write("PlrDam(" + sumDamageToOpponent + ") ComDam(" + sumCombatDamageDealt + ")  ");
                        Console.ForegroundColor = ConsoleColor.Blue;

                    }
                }
                else if (!i.isLand && i.wasDrawnInGame && !i.WasPlayedInGame)
                {
                    Console.ForegroundColor = ConsoleColor.Gray;
                    Console.Write(i.name + "  ");
                    Console.ForegroundColor = ConsoleColor.Blue;
                }

            }
            printManaCurve();



            return 1;
        }

        /// <summary>
        /// Buckets non-land cards by toCastCMC into seven rows labelled 1 to 7: costs of 0 or less
        /// count under 1 and costs of 7 or more under 7. Example: costs 0, 2, 2 and 9 give rows
        /// 1:#, 2:## and 7:#. The first line shows the colour pie from a second sumDeckManaCosts
        /// call. The text is written to the console and also returned.
        /// </summary>
        public virtual string printManaCurve_simple()
        {
            StringBuilder retVal = new StringBuilder();
            sumDeckManaCosts();
            int cats = 7;
            int[] categories = new int[cats];
            int lands = 0;
            int count = 0;

            foreach (Card c in cards)
            {
                if (c.isLand)
                {
                    lands++;
                }
                else
                {
                    count = c.toCastCMC();
                    if (count > cats) { count = cats; }
                    if (count < 1) { count = 1; }
                    categories[count - 1]++;
                }
            }

            retVal.Append("CURVE: " + sumDeckManaCosts().colorPieToString() + "\n");
            if (dpr != null)
            {
                // The score is sum_X/N rounded to two decimals: sum_X 123.456 with N 10 gives
                // 12.35. With N of 0 the line shows the text NaN in place of the number.
                double s = Math.Round(dpr.sum_X * 100 / dpr.N) / 100;
                if (dpr.N > 0)
                {
                    retVal.Append("score = " + s
                        + " N=" + dpr.N
                        + "\n");
                }
                else
                {
                    retVal.Append("score = NaN N=" + dpr.N + "\n");

                }
            }
            for (int i = 0; i < cats; i++)
            {
                retVal.Append((i + 1) + ":");
                int num = categories[i];
                for (int x = 0; x < num; x++)
                {
                    retVal.Append("#");
                }

                retVal.Append("\n");
            }
            Console.Write(retVal.ToString());
            return retVal.ToString();
        }



        /// <summary>
        /// Same buckets as printManaCurve_simple, headed by land, creature and other counts. The
        /// creature count comes from sumDeckManaCosts, so with an empty main deck it is the
        /// sideboard's.
        /// </summary>
        public virtual string printManaCurve()
        {
            StringBuilder retVal = new StringBuilder();
            sumDeckManaCosts();
            int cats = 7;
            int[] categories = new int[cats];
            int lands = 0;
            int count = 0;

            foreach (Card c in cards)
            {
                if (c.isLand)
                {
                    lands++;
                }
                else
                {
                    count = c.toCastCMC();
                    if (count > cats) { count = cats; }
                    if (count < 1) { count = 1; }
                    categories[count - 1]++;
                }
            }
            retVal.Append("==== MANA CURVE ==== Land:" + lands + " " + " Creature:" + numberCreatures + " Other:" + (cards.Count() - lands - numberCreatures) + "\n");
            
            if (dpr != null)
            {
                double s = Math.Round((dpr.sum_X * 100 / dpr.N)) / 100;
                if (dpr.N > 0)
                {
                    retVal.Append("score = " + s
                        + " N=" + dpr.N
                        + "\n");
                }
                else
                {
                    retVal.Append("score = NaN N=" + dpr.N + "\n");

                }
            }
            for (int i = 0; i < cats; i++)
            {
                retVal.Append((i + 1) + ":");
                int num = categories[i];
                for (int x = 0; x < num; x++)
                {
                    retVal.Append("#");
                }

                retVal.Append("\n");
            }
            Console.Write(retVal.ToString());
            return retVal.ToString();
        }

        /// <summary>
        /// Writes each main-deck card's Nick and Card.state on one line, separated by spaces, and
        /// returns an empty string.
        /// </summary>
        public virtual string printColor()
        {
            bool logExists = Game4Shard.logExists;

            foreach (Card i in cards)
            {
                if (i.isLand)
                {
                    logExists = Game4Shard.logExists;
                }
                if (i.name.Equals("Forest"))
                {
                    logExists = Game4Shard.logExists;
                }
                if (i.name.Equals("Island"))
                {
                    logExists = Game4Shard.logExists;
                }
                if (i.name.Equals("Plains"))
                {
                    logExists = Game4Shard.logExists;
                }
                if (i.name.Equals("Swamp"))
                {
                    logExists = Game4Shard.logExists;
                }
                if (i.name.Equals("Mountain"))
                {
                    logExists = Game4Shard.logExists;
                }
                Console.Write(i.Nick);
                Console.Write(Card.state(i) + " ");
                logExists = Game4Shard.logExists;
            }
            return "";
        }

        /// <summary>
        /// Prints main-deck creatures in colours set by combat role: white by default and blue when
        /// attacking unblocked. When blocked while attacking, or when blocking, a creature is
        /// magenta if checkDidThisDie reports it died and yellow otherwise. A blocked attacker is
        /// followed by its blockers in brackets after "&lt;-[", each coloured by the same test.
        /// Returns an empty string.
        /// </summary>
        public virtual string printCreatures()
        {
            bool logExists = Game4Shard.logExists;

            Console.ResetColor();
            foreach (Card i in cards)
            {
                if (i.isCreature)
                {
                    Console.ForegroundColor = ConsoleColor.White;
                    //CURRENTLY ATTACKING
                    if (i._Attacking == true && i._isBlocked == false)
                    {
                        Console.ForegroundColor = ConsoleColor.Blue;
                    }
                    if ((i._Attacking == true) && (i._isBlocked == true))
                    {
                        if (i.checkDidThisDie() == true)
                        {
                            Console.ForegroundColor = ConsoleColor.Magenta;
                        }
                        else
                        {
                            Console.ForegroundColor = ConsoleColor.Yellow;
                        }
                    }
                    if (i._Blocking == true)
                    {
                        if (i.checkDidThisDie() == true)
                        {
                            Console.ForegroundColor = ConsoleColor.Magenta;
                        }
                        else
                        {
                            Console.ForegroundColor = ConsoleColor.Yellow;
                        }
                    }

                    Game4Shard.color(Console.ForegroundColor, i.Nick);
                    Console.Write(Card.state(i) + " ");

                    if ((i._Attacking == true) && (i._isBlocked == true))
                    {

                        Console.Write("<-[");
                        bool first = true;
                        foreach (Card b in i.listOfBlockers)
                        {
                            if (!first)
                            {
                                Console.Write(" ");
                            }
                            first = false;
                            Console.ForegroundColor = ConsoleColor.Yellow;
                            if (b.checkDidThisDie() == true)
                            {
                                Console.ForegroundColor = ConsoleColor.Magenta;
                            }
                            Game4Shard.color(Console.ForegroundColor, b.Nick);
                            Console.Write(Card.state(b) + " ");
                        }

                        Console.Write("]");
                        Console.ForegroundColor = ConsoleColor.White;
                        Console.Write("    ");
                    }
                }
                logExists = Game4Shard.logExists;
            }
            return "";
        }

        /// <summary>
        /// Refreshes the counts through sumDeckManaCosts first, so an empty main deck reports the
        /// sideboard's counts.
        /// </summary>
        public virtual string printCreatureLandRatio()
        {
            sumDeckManaCosts();
            return " CRE/LAND::" + numberCreatures + "/" + numberLands + " ";
        }

        /// <summary>
        /// isdecklist
        /// </summary>
        public string printDeckListByCounts()
        {
            // Groups main-deck cards by name and orders the groups by the first card's toCastCMC;
            // OrderBy is stable, so equal costs keep first-appearance order. Each line holds the
            // count (4 wide), then the name plus a "{T}: Add" note from the first mana mode when
            // there is one (50 wide), then the cost (15 wide, or nothing when null), then the id.
            // Each line goes to the console and to the returned string.
            StringBuilder retVal = new StringBuilder();

            var groupedCards = cards.GroupBy(c => c.name).Select(group => new
            { Key = group.Key, Notices = group.ToList(), Count = group.Count() }).OrderBy(c => c.Notices.First().toCastCMC());
            foreach (var group in groupedCards)
            {
                String bonus = "                ";
                if (group.Notices.First().getManaModes() != null)
                {
                    // Lands show what their first mana mode produces, written by colorPieToString.
                    bonus = "  {T}: Add " + group.Notices.First().getManaModes()[0].manaProduced.colorPieToString().PadRight(16);
                }

                String a = group.Count.ToString().PadRight(4);
                String b = (group.Notices.First().name + bonus).PadRight(50);
                String c = "";
                if (group.Notices.First().cost != null)
                {
                    c = group.Notices.First().cost.ToString().PadRight(15);
                }
                String d = group.Notices.First().id.ToString();
                String e = a + b + c + d + "\n";
                retVal.Append(e);
                Console.Write(e);
            }

            return retVal.ToString();
        }

        /// <summary>
        /// isdecklist
        /// </summary>
        public string printDeckListByCounts_Dec_Format()
        {
            // Plain "count name" lines for the main deck, then a blank line, then the same for
            // sideboard; each part orders its groups by the first card's toCastCMC.
            StringBuilder retVal = new StringBuilder();

            var groupedCards = cards.GroupBy(c => c.name).Select(group => new
            { Key = group.Key, Notices = group.ToList(), Count = group.Count() }).OrderBy(c => c.Notices.First().toCastCMC());
            foreach (var group in groupedCards)
            {
                String a = group.Count.ToString();
                String b = group.Notices.First().name;

                var e = a + " " + b + "\n";
                retVal.Append(e);
                Console.Write(e);
            }
            retVal.Append("\n");
            Console.WriteLine();

            var groupedSideboard = sideboard.GroupBy(c => c.name).Select(group => new
            { Key = group.Key, Notices = group.ToList(), Count = group.Count() }).OrderBy(c => c.Notices.First().toCastCMC());
            foreach (var group in groupedSideboard)
            {
                String a = group.Count.ToString();
                String b = group.Notices.First().name;

                var e = a + " " + b + "\n";
                retVal.Append(e);
                Console.Write(e);
            }

            return retVal.ToString();
        }

        /// <summary>
        /// One space-separated token for each main-deck card: Nick followed by its cost in braces
        /// for non-lands with a cost, Nick alone otherwise, each then followed by Card.state.
        /// </summary>
        public override string ToString()
        {
            bool logExists = Game4Shard.logExists;

            StringBuilder retVal = new StringBuilder();
            foreach (Card i in cards)
            {
                if (i.isLand)
                {
                    logExists = Game4Shard.logExists;
                }
                if (i.name.Equals("Forest"))
                {
                    logExists = Game4Shard.logExists;
                }
                if (i.name.Equals("Island"))
                {
                    logExists = Game4Shard.logExists;
                }
                if (i.name.Equals("Plains"))
                {
                    logExists = Game4Shard.logExists;
                }
                if (i.name.Equals("Swamp"))
                {
                    logExists = Game4Shard.logExists;
                }
                if (i.name.Equals("Mountain"))
                {
                    logExists = Game4Shard.logExists;
                }


                if ((!i.isLand) && (i.cost != null))
                {
                    retVal.Append(i.Nick + "{" + i.cost + "}");
                }
                else
                {
                    retVal.Append(i.Nick);
                }
                retVal.Append(Card.state(i) + " ");
                logExists = Game4Shard.logExists;
            }
            return retVal.ToString();
        }

        /// <summary>
        /// isdecklist
        /// </summary>
        public string printDeckListByCounts_Multiverse_Format()
        {
            // Lines of id, count, name and cost joined by commas: main deck, then a blank line,
            // then sideboard. A null cost concatenates as an empty string, leaving the last field
            // blank.
            StringBuilder retVal = new StringBuilder();

            var groupedCards = cards.GroupBy(c => c.name).Select(group => new
            { Key = group.Key, Notices = group.ToList(), Count = group.Count() }).OrderBy(c => c.Notices.First().toCastCMC());
            foreach (var group in groupedCards)
            {
                String a = group.Count.ToString();
                String b = group.Notices.First().name;
                String c = group.Notices.First().id.ToString();
                var e = c + "," + a + "," + b + "," + group.Notices.First().cost + "\n";
                retVal.Append(e);
                Console.Write(e);
            }
            retVal.Append("\n");
            Console.WriteLine();

            var groupedSideboard = sideboard.GroupBy(c => c.name).Select(group => new
            { Key = group.Key, Notices = group.ToList(), Count = group.Count() }).OrderBy(c => c.Notices.First().toCastCMC());
            foreach (var group in groupedSideboard)
            {
                String a = group.Count.ToString();
                String b = group.Notices.First().name;
                String c = group.Notices.First().id.ToString();
                var e = c + "," + a + "," + b + "," + group.Notices.First().cost + "\n";
                retVal.Append(e);
                Console.Write(e);
            }
            return retVal.ToString();
        }

        /// <summary>
        /// Entry point that only builds an empty Deck.
        /// </summary>
        public static void Main(string[] args)
        {
            Deck d = new Deck();
        }

        /// <summary>
        /// Hands dpr to the state's performance cache through addOrUpdate.
        /// </summary>
        public void storeDeckPerf(ManaUseOptimizerState state)
        {

            state.perfCache.addOrUpdate(dpr);
        }
        #endregion
    }
}
