// Strategic components for MTG deck performance testing
// Mana utilization optimizer class

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Diagnostics;
using mtg2;

namespace GameEngineMTG
{
	using Card = mtg2.Card;
	using Deck = mtg2.Deck;
    /// <summary>
    /// Holds the search settings for deck optimisation and encodes a deck's variable part as a
    /// guid, a byte array of (sideboard offset, copy count) pairs. initGuidStuff must run first,
    /// because every other method reads mustHaves, idToOffset or offsetToId. A card id missing from
    /// those maps throws KeyNotFoundException.
    /// </summary>
    public class ManaUseOptimizerState
    {
        /// <summary>
        /// Static, so all instances draw from one shared generator.
        /// </summary>
        public static Random rnd = new System.Random();
        public int playsize;
        public int gameLen;
        public int t;
        public int num_returns;
        public int num_games;
        public bool formula_drops = true;
        public bool formula_curve;
        public bool formula_player_damage;
        public int formula_colorGreedPenalty;
        /// <summary>
        /// Sentinel bounds: perturbDeck compares the limits against these to decide whether it
        /// needs to count lands or creatures at all.
        /// </summary>
        static int initMinLand = -1;
        static int initMaxLand = 1000000;
        static int initMinCreature = -1;
        static int initMaxCreature = 1000000; 
        public int minLand = initMinLand;
        public int maxLand = initMaxLand;
        public int minCreature = initMinCreature;
        public int maxCreature = initMaxCreature;
        public Deck deckP2; // this is the opponent

        // track cache missses and hits
        public double cache_misses;
        public double cache_hits;

        public Stopwatch stopwatch;
        public DeckPerfCache perfCache = new DeckPerfCache();
        public int next_return;
        public int start_max_N, max_N;

        // SCORING PARAMETERS
        public double R, S, B, B_slow, T;
        public double R_hurry_up;

        // guid gene utility processing support
        List<Card> mustHaves;
        /// <summary>
        /// Maps each card id to its number of copies among the must-haves.
        /// </summary>
        Dictionary<int, int> mustHaveCounts;
        /// <summary>
        /// Per-id tally used by initFirstDpr, holding the copies seen and the index of the first
        /// copy in deck.cards.
        /// </summary>
        public struct countStruct
        {
            public int count;
            public int first;
        };
        /// <summary>
        /// One list per distinct sideboard id; the list at index n holds every copy of the id
        /// mapped to offset n.
        /// </summary>
        List<List<Card>> fastSideboard;
        Dictionary<int, int> idToOffset;
        Dictionary<int, int> offsetToId;

        public MulliganDecider mulliganDecider;

        public ManaUseOptimizerState()
        {
            playsize = 40;
            gameLen = 8;
            t = -1;
            num_returns = 1;

            perfCache = new DeckPerfCache();
            next_return = 0;
            max_N = start_max_N = 2;

            B = 0.5;
            R_hurry_up = 1.0;

        }

        /// <summary>
        /// Every card currently in deck.cards becomes a must-have. The sideboard is grouped by id,
        /// and offsets 0, 1, 2 and so on are assigned in the order tmp enumerates its groups.
        /// Calling this again replaces all of that state.
        /// </summary>
        public void initGuidStuff(Deck deck)
        {
            mustHaves = new List<Card>();
            mustHaveCounts = new Dictionary<int, int>();
            foreach (var c in deck.cards)
            {
                mustHaves.Add(c);
                if (mustHaveCounts.ContainsKey(c.id))
                    mustHaveCounts[c.id]++;
                else
                    mustHaveCounts[c.id] = 1;
            }
            fastSideboard = new List<List<Card>>();

            // first group the cards
            Dictionary<int, List<Card>> tmp = new Dictionary<int, List<Card>>();
            foreach (var c in deck.sideboard)
            {
                if (!tmp.ContainsKey(c.id))
                {
                    var tmpList = new List<Card>();
                    tmpList.Add(c);
                    tmp[c.id] = tmpList;
                    if(tmpList.Count > 255)
                        throw new ArgumentOutOfRangeException("too many cards in sideboard");
                }
                else
                {
                    tmp[c.id].Add(c);
                }
            }
            // Offsets are stored as single bytes in the guid, so more than 255 distinct sideboard
            // ids are refused.
            if(tmp.Count > 255)
                        throw new ArgumentOutOfRangeException("too many cards in sideboard");
            fastSideboard = new List<List<Card>>();
            idToOffset = new Dictionary<int, int>();
            offsetToId = new Dictionary<int, int>();
            int offset = 0;
            foreach (KeyValuePair<int, List<Card>> i in tmp)
            {
                var id = i.Key;
                idToOffset[id] = offset;
                offsetToId[offset] = id;
                fastSideboard.Add(i.Value);
                offset++;
            }
        }

        /// <summary>
        /// Rebuilds deck.cards as the must-haves followed by the first count copies from each group
        /// the guid names, and sends every other copy to the sideboard. For guid {0, 2, 3, 1}, with
        /// four copies at offset 0, two join the deck and two stay out, and offset 3 contributes
        /// one. The guid must hold whole pairs, and a count above a group's size takes the whole
        /// group.
        /// </summary>
        public void restoreDeckFromDpr(Deck deck, DeckPerfRecord dpr)
        {
            // rebuild the deck from the must-haves and the groups named in the guid
            deck.dpr = dpr;
            deck.ccc = null; //reset the grammar
            deck.cards = new List<Card>(40);

            foreach (var c in mustHaves)
            {
                deck.cards.Add(c);
            }

            SortedDictionary<int, int> qty = new SortedDictionary<int, int>();
            for (int i = 0; i < dpr.guid.Length; i += 2)
            {
                // this byte is an offset into the sideboard groups
                int offset = dpr.guid[i];
                // the next byte is the quantity of this key to take
                int count = dpr.guid[i + 1];
                // the second byte specifies the number of instances to pick from the list
                qty[offsetToId[offset]] = count;
            }
            deck.sideboard = new List<Card>();

            foreach (List<Card> listOfCards in fastSideboard)
            {
                int id = listOfCards[0].id;
                int subCount = listOfCards.Count;
                int take;
                // Groups absent from the guid take 0 copies and go wholly to the sideboard.
                if (!qty.TryGetValue(id, out take))
                    take = 0;
                for (int i = 0; i < subCount; i++)
                {
                    if (i < take)
                        deck.cards.Add(listOfCards[i]);
                    else
                        deck.sideboard.Add(listOfCards[i]);
                }
            }
            deck.countLands();
        }

        // used to select cards for the sideboard - resets the
        // cardGrammar in the process
        public void perturbDeck(Deck deck)
        {
            // Swaps one guid-listed card in deck.cards for a random sideboard card, retrying up to
            // 300 times while the swap is equivalent or breaks a land or creature limit. It then
            // re-encodes the guid, reuses a cached record for it when one exists, and applies the
            // swap. deck.dpr must already be set, as initFirstDpr or restoreDeckFromDpr do.
            deck.ccc = null; //reset the grammar

            List<int> keysList = new List<int>();
            SortedDictionary<int, int> newGuidComponents = new SortedDictionary<int, int>();

            // We will work on this guid
            var ba = deck.dpr.guid;
            // keysList keeps the offsets for random picking, while newGuidComponents re-keys the
            // same counts by card id.
            for (int i = 0; i < ba.Length; i += 2)
            {
                int j = ba[i];
                keysList.Add(j);
                newGuidComponents[offsetToId[j]] = ba[i + 1];
            }
            // An empty key names no card that may be swapped out, so the deck stays as it is.
            if (keysList.Count == 0)
                return;

            Card swapIn = null, swapOut = null;

            int keyIndex = -1, randIndex = -1;
            bool done = false;
            int attempt = 0, attemptLimit = 300;
            // we're going to take a random key and swap the sideboard
            while (!done && attempt < attemptLimit)
            {
                // grap a random key
                int keyOffset = keysList[rnd.Next(0, keysList.Count)];
                // get the real id
                int id = offsetToId[keyOffset];
                int whichCard = 0;
                //find the index of the card to discard - note that ordering is preserved
                foreach (Card c in deck.cards)
                {
                    if (id == c.id)
                    {
                        keyIndex = whichCard;
                        break;
                    }
                    whichCard++;
                }
                swapOut = deck.cards[keyIndex];
                // find a random index to pick from the sideboard
                var indices = new Dictionary<int, int>();
                int col = 0;
                foreach (Card c in deck.sideboard)
                {
                    indices[c.id] = col;
                    col++;
                }
                int[] vals = indices.Values.ToArray();
                // swap in that one
                randIndex = rnd.Next(0, vals.Length);
                swapIn = deck.sideboard[vals[randIndex]];
                // very rarely the swap in and swap out are the same card
                while (swapIn.id == id && attempt < attemptLimit)
                {
                    attempt++;
                    randIndex = rnd.Next(0, vals.Length);
                    swapIn = deck.sideboard[vals[randIndex]];
                }
                // Turns the position in vals into a real sideboard index for the final swap.
                randIndex = vals[randIndex];
                // upate variables
                done = true;

                // swapping for an equivalent card changes nothing
                {
                    // Two non-lands with equal cost count as equivalent when both resolve to the
                    // same getMUOScore MethodInfo and share a rank multiplier; clearing done makes
                    // the loop try again.
                    if ((!swapIn.isLand) && (!swapOut.isLand) && ManaShard.equals(swapIn.cost, swapOut.cost))
                    {
                        MethodInfo mi1 = swapIn.hasMethod("getMUOScore");
                        MethodInfo mi2 = swapOut.hasMethod("getMUOScore");
                        if (mi1 == mi2 && swapIn.getRankMultiplier() == swapOut.getRankMultiplier())
                            done = false;
                    }
                }
                // Lands are counted before the swap: with minLand 16 and 16 lands, trading a land
                // for a non-land is rejected, and at maxLand a swap that adds a land is rejected.
                if (minLand != initMinLand || maxLand != initMaxLand)
                {   //crud - you have to count lands - for every generation
                    if (swapIn.isLand != swapOut.isLand)
                    {
                        int numLands = 0;
                        foreach (var c in deck.cards)
                            if (c.isLand)
                                numLands++;
                        if (numLands <= minLand && swapOut.isLand)
                            done = false;
                        if (numLands >= maxLand && swapIn.isLand)
                            done = false;
                    }
                }
                // Same rule as for lands, applied to creature counts against minCreature and
                // maxCreature.
                if (minCreature != initMinCreature || maxCreature != initMaxCreature)
                {   //crud - you have to count critters - for every generation
                    if (swapIn.isCreature != swapOut.isCreature)
                    {
                        int numCrits = 0;
                        foreach (var c in deck.cards)
                            if (c.isCreature)
                                numCrits++;
                        if (numCrits <= minCreature && swapOut.isCreature)
                            done = false;
                        if (numCrits >= maxCreature && swapIn.isCreature)
                            done = false;
                    }
                }
                // When attempts run out, the last candidate is applied even if it failed a check.
                attempt++;
            }
            // increment the count of the new card
            {
                // Moves one copy from swapOut's id to swapIn's id, and removes an id whose count
                // drops to zero so the guid lists only ids that have copies. swapOut's id was
                // drawn from the guid, so the throw below fires only if its count is missing.
                int val;
                if (newGuidComponents.TryGetValue(swapIn.id, out val))
                {
                    newGuidComponents[swapIn.id] = val + 1;
                }
                else
                    newGuidComponents[swapIn.id] = 1;
                // decrement the count of the removed card
                if (newGuidComponents.TryGetValue(swapOut.id, out val))
                {
                    if (val - 1 == 0)
                        newGuidComponents.Remove(swapOut.id);
                    else
                        newGuidComponents[swapOut.id] = val - 1;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("debug  me");
                }
            }

            // compress newGuidComponents into a byte array
            // convert each card id back to its sideboard offset
            byte[] nba = new byte[2 * newGuidComponents.Count];
            // SortedDictionary enumerates ids in ascending order, so the same counts always yield
            // the same bytes and a deck seen before can match its cache entry. Counts above 255
            // wrap when cast to byte.
            int k = 0;
            foreach (KeyValuePair<int, int> kvp in newGuidComponents)
            {
                nba[k] = (byte)idToOffset[kvp.Key];
                nba[k + 1] = (byte)kvp.Value;
                k += 2;
            }
            DeckPerfRecord dpr = perfCache.copyOfDprFromGuid(nba);
            if (dpr == null)
            {
                // hr1k is a moving average of cache hits with weight 0.001: starting from 0.5, a
                // miss gives 0.4995 and a hit gives 0.5005.
                perfCache.hr1k = 0.999 * perfCache.hr1k;
                dpr = new DeckPerfRecord();
                dpr.guid = nba;
            }
            else
            {
                perfCache.hr1k = 0.001 + 0.999 * perfCache.hr1k;
            }
            deck.dpr = dpr;
            // The swap is applied only after encoding, and numberLands changes by one only when
            // exactly one of the two cards is a land.
            deck.cards[keyIndex] = swapIn;
            deck.sideboard[randIndex] = swapOut;
            if (swapIn.isLand && !swapOut.isLand)
                deck.numberLands++;
            if (!swapIn.isLand && swapOut.isLand)
                deck.numberLands--;
        }

        public void initFirstDpr(Deck deck)
        {
            // Must run once on a deck that has no record yet; a second call throws.
            if (deck.dpr != null)
                throw new ArgumentOutOfRangeException("probably shouldn't be here");
            deck.dpr = new DeckPerfRecord();

            // Builds the first guid from deck.cards minus the must-haves. With four copies of id
            // 10 and two of them must-haves, the guid records 10's offset with count 2. Ids whose
            // copies do not exceed the must-have count are left out.
            var tmp = new Dictionary<int, countStruct>();
            int index = 0;
            foreach (var c in deck.cards)
            {
                if (tmp.ContainsKey(c.id))
                {
                    var entry = tmp[c.id];
                    entry.count++;
                    // countStruct is a value type, so the changed copy must be written back or the
                    // increment is lost.
                    tmp[c.id] = entry;
                }
                else
                {
                    var s = default(countStruct);
                    s.count = 1;
                    s.first = index;
                    tmp[c.id] = s;
                }
                index++;
            }
            var actual = new SortedDictionary<int, countStruct>();
            foreach (KeyValuePair<int, countStruct> i in tmp)
            {
                var key = i.Key;
                var csInst = i.Value;
                // key also in mustHaves
                if (mustHaveCounts.ContainsKey(key))
                {
                    // some cards in maybes
                    if (csInst.count > mustHaveCounts[key])
                    {
                        csInst.count -= mustHaveCounts[key];
                        actual[key] = csInst;
                    }
                }
                else
                {
                    actual[key] = csInst;
                }
            }
            // Every remaining id must belong to a sideboard group, because each one needs an
            // offset from idToOffset.
            deck.dpr.guid = new byte[2 * actual.Count];
            int j = 0;
            foreach (var csInst in actual)
            {
                // convert the card id into an offset
                deck.dpr.guid[j] = (byte)idToOffset[csInst.Key];
                // store the number of copies of this card
                deck.dpr.guid[j + 1] = (byte)csInst.Value.count;
                j += 2;
            }
        }

        /// <summary>
        /// Checks that the must-have counts plus the guid counts equal the copies in deck.cards for
        /// each id. It throws on the first mismatch and otherwise returns true, so it never returns
        /// false. Only ids named by the guid or the must-haves are checked, and one of them missing
        /// from the deck throws KeyNotFoundException.
        /// </summary>
        public bool validateGuid(Deck deck)
        {
            SortedDictionary<int, int> countFromGuids = new SortedDictionary<int, int>();
            SortedDictionary<int, int> countFromDeck = new SortedDictionary<int, int>();

            foreach (KeyValuePair<int, int> kvp in mustHaveCounts)
                countFromGuids[kvp.Key] = kvp.Value;

            for (int i = 0; i < deck.dpr.guid.Length; i += 2)
            {
                int actualCardId = offsetToId[deck.dpr.guid[i]];
                var count = deck.dpr.guid[i + 1];
                if (countFromGuids.ContainsKey(actualCardId))
                    countFromGuids[actualCardId] += count;
                else
                    countFromGuids[actualCardId] = count;
            }
            foreach (var c in deck.cards)
            {
                if (countFromDeck.ContainsKey(c.id))
                    countFromDeck[c.id]++;
                else
                    countFromDeck[c.id] = 1;
            }
            foreach (var kvp in countFromGuids)
                if (kvp.Value != countFromDeck[kvp.Key])
                    throw new ArgumentOutOfRangeException("debug me");

            return true;
        }

    }
}
