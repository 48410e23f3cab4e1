/*
 * Chooses which land from hand a player should put onto the board, and which spell to cast with
 * the mana that would then be available. playLand is the entry point: it asks playLandInternal for
 * a decision, and while that decision asks for a card to be cycled, it pays the cycling cost,
 * cycles the card and decides again. playLandInternal sorts the hand into lands and spells. It
 * then moves each land that would enter untapped onto the board for a trial, to see which one lets
 * findBestPlay cast the most expensive spell. When the land choice does not change what is cast,
 * it falls back to the four rule methods. Every chosen land goes through putLandInPlay, which
 * moves it from hand to board and records it in the LandPlayInfo result that all the methods
 * share.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using mtg2;
using mtg3;

namespace GameEngineMTG
{
	using Card = mtg2.Card;
	using Deck = mtg2.Deck;
    /// <summary>
    /// Holds no state of its own; every decision reads and changes the Player passed in.
    /// </summary>
    public class LandPlayDecider
    {
        public LandPlayDecider()
        {
        }
        /// <summary>
        /// Returns the decision once all cycling requests are resolved. Each pass through the loop
        /// either clears needsCycling or cycles the requested card and decides again, so the loop
        /// ends once a decision no longer asks for a cycle. Cards have already been moved between
        /// hand and board when it returns.
        /// </summary>
        public LandPlayInfo playLand(Player player)
        {
            LandPlayInfo retval = playLandInternal(player);
            while (retval.needsCycling != null)
            {
                ManaShard cost = null;
                // The cycling cost is found by reflection; a card without a getCycleCost method,
                // or one whose method returns null, leaves cost null, and the request is dropped.
                System.Reflection.MethodInfo cycle_detector = retval.needsCycling.hasMethod("getCycleCost");
                if (cycle_detector != null)
                {
                    cost = (ManaShard)cycle_detector.Invoke(retval.needsCycling, null);
                }
                if (cost == null)
                {
                    retval.needsCycling = null;
                }
                else if (retval.maxCMC >= cost.CMC())
                {
                    // The cost fits within the largest castable mana value, so a freshly
                    // regenerated FakeResources is built and cycleIfPossible picks which producers
                    // pay it; a null result means they cannot.
                    Player.FakeResources fake_resources = new Player.FakeResources();
                    player.regenFakeResources(fake_resources);
                    List<ManaMode> manaToTap = player.cycleIfPossible(retval.needsCycling, cost, retval.sortedManaProducers, fake_resources);
                    if (manaToTap != null)
                    {
                        // Each chosen mana mode is activated for real, and a null from activate
                        // throws, since these modes came from a plan that said they could pay.
                        foreach (ManaMode mode in manaToTap)
                        {
                            if(null==mode.activate())
                            {
                                throw new Exception("this should never happen");
                            }
                        }
                        retval.needsCycling.cycle(player);
                        //don't put the cycler into play, or cycle land will get called twice.
                        int landsCycled = retval.landsCycled;
                        // The hand has changed after the cycle, so the whole decision is
                        // recomputed; the cycle count is carried over and incremented because the
                        // new LandPlayInfo starts at zero.
                        retval = playLandInternal(player);
                        retval.landsCycled = landsCycled + 1;
                    }
                    else
                    {
                        // The producers cannot pay the cycling cost's colours, so the request is
                        // dropped.
                        retval.needsCycling = null;
                    }
                }
                else
                {
                    // The cycling cost is above what current mana can pay. Instead, the first card
                    // in hand order that IsA Land and is not a Cycler is played, the best spell is
                    // chosen from the hand, and the result is marked dontPlayLand with no further
                    // cycling request.
                    bool putALandInPlayFirst = false;

                    //get actual resources.
                    List<Card> cardsCastable=new List<Card>();
                    List<Card> xCards = new List<Card>();
                    Card land_we_tried_to_play = null;
                    foreach (Card c in player.hand.cards)
                    {
                        if (!putALandInPlayFirst && c.IsA("Land") && !c.IsA("Cycler"))
                        {
                            land_we_tried_to_play = c;
                            putALandInPlayFirst = true;
                        }
                        // Spells with an X in the cost go to a separate list because findBestPlay
                        // tries them only after fixed-cost spells; non-land cards with a null cost
                        // are ignored.
                        if (!c.isLand && c.cost!=null)
                        {
                            if (c.cost.x > 0)
                            {
                                xCards.Add(c);
                            }
                            else
                            {
                                cardsCastable.Add(c);
                            }
                        }
                    }
                    if (land_we_tried_to_play != null)
                    {
                        putLandInPlay(player,land_we_tried_to_play, retval);
                    }
                    // No colour preference and a minimum of zero, so the castable spell with the
                    // highest mana value wins.
                    LandPlayInfo piRetval = findBestPlay(player, cardsCastable, xCards, null, 0, retval);
                    retval.manaToTap = piRetval.manaToTap;
                    retval.cardToPlay = piRetval.cardToPlay;
                    retval.dontPlayLand = true;
                    retval.needsCycling = null;
                }
            }

            // A land that entered untapped adds one to the castable mana value and joins the
            // producers. The list is re-sorted so the returned producers keep the order
            // sortManaProducers gives; a land that entered tapped is left out.
            if (retval.landJustPlayed != null && !retval.landJustPlayed.isTapped)
            {
                retval.maxCMC = retval.maxCMC + 1;
                retval.sortedManaProducers.Add(retval.landJustPlayed);
                retval.sortedManaProducers = player.sortManaProducers(retval.sortedManaProducers);
            }
            return retval;
        }
        /// <summary>
        /// Makes one land decision without cycling anything. The result names a land already put
        /// into play, or asks for a cycle through needsCycling, or sets dontPlayLand, or leaves
        /// landJustPlayed null when the hand has no land. Trial moves of lands onto the board are
        /// undone before it returns.
        /// </summary>
        public LandPlayInfo playLandInternal(Player player)
        {
            LandPlayInfo retval = new LandPlayInfo();


            // The producer list is sorted once and stored on the result; the land trials below
            // copy it and restore it.
            retval.sortedManaProducers = player.sortManaProducers(player.getManaProducers());
          


            Player.FakeResources fake_resources = new Player.FakeResources();
            player.regenFakeResources(fake_resources);
            // maxCMC is the largest mana value the sorted producers can pay, measured against a
            // freshly regenerated FakeResources.
            retval.maxCMC = player.maxCastableCMC(retval.sortedManaProducers, fake_resources);
            
            
            // initialization
            int numberLandsInHand = 0;
            // Lands are keyed by card id, so cards sharing an id keep only the last one seen.
            // ciptLandTypes receives lands whose wouldEnterTapped is true; nonCiptLandTypes
            // receives the rest.
            Dictionary<int, Card> ciptLandTypes = new Dictionary<int, Card>();
            Dictionary<int, Card> nonCiptLandTypes = new Dictionary<int, Card>();
            Dictionary<int, Card> allLandTypes = new Dictionary<int, Card>();

            List<Card> nonLandCards = new List<Card>();
            List<Card> xCards = new List<Card>();

            // singleLand ends as the last land in hand order and cyclerLand as the last land that
            // IsA Cycler; singleLand is used only when exactly one land is held.
            Card singleLand = null;
            Card cyclerLand = null;


            // Sort all the cards out
            foreach (Card c in player.hand.cards)
            {
                if (c.isLand)
                {
                    singleLand = c;
                    numberLandsInHand = numberLandsInHand + 1;
                    allLandTypes[c.id] = c;

                    if (c.IsA("Cycler"))
                    {
                        cyclerLand = c;
                    }

                    if (c.wouldEnterTapped() == true)
                    {
                        ciptLandTypes[c.id] = c;
                    }
                    else
                    {
                        nonCiptLandTypes[c.id] = c;
                    }
                    
                }
                else if (c.cost != null)
                {
                    if (c.cost.x != 0)
                    {
                        xCards.Add(c);
                    }
                    else
                    {
                        nonLandCards.Add(c);
                    }
                }
            }

            // With no land in hand, the result carries only the producer list and maxCMC, with no
            // land, spell or cycling request.
            if (0 == numberLandsInHand)
            {
                return retval;
            }
            // A single ordinary land is always played. A single Cycler land that is also the only
            // card in hand is passed to playLand for cycling; with other cards beside it, the code
            // goes on to decide whether to play it.
            if (1==numberLandsInHand)
            {
                if (!singleLand.IsA("Cycler"))
                {
                    putLandInPlay(player, singleLand, retval);
                    return retval;
                }
                if (1 == player.hand.cards.Count)
                {
                    retval.needsCycling = singleLand;
                    return retval;
                }
                //else try to find something to cast.
            }

            // colorNeeded may be null, which selects the colour-free rule variants below.
            string colorNeeded=player.getMostImportantCurrentColor();
            // magicNumber is the deck's share of lands times 6.5 plus the turn count; for example,
            // 17 lands in 40 cards on turn 3 gives 0.425 × 9.5 ≈ 4.04.
            double magicNumber=(double)player.actualDeck.numberLands/player.actualDeck.cards.Count;
            magicNumber=magicNumber*(6.5+player.myTurns);
            int maxCMC=-1;
            int numberLandsOnBoard=-1;
            // A lone Cycler land is played if it can eventually make the needed colour, or if the
            // board is short of lands against magicNumber, or if some card in hand costs more than
            // current mana can pay. Otherwise dontPlayLand is set and the land stays in hand.
            if (1 == numberLandsInHand && singleLand.IsA("Cycler"))
            {
                if (colorNeeded!=null && singleLand.canEventuallyMakeColor(colorNeeded))
                {
                    putLandInPlay(player, singleLand, retval);
                    return retval;
                }
                else
                {
                    // With magicNumber 4.04 and 3 lands on the board, 3 + 1 = 4 is below it and
                    // the land is played; with 4 lands on the board it is not.
                    numberLandsOnBoard = 0;
                    foreach (Card c in player.board.cards)
                    {
                        if (c.isLand)
                        {
                            numberLandsOnBoard++;
                        }
                    }
                    // The +1 accounts for the land being considered.
                    if (numberLandsOnBoard + 1.0 < magicNumber)
                    {
                        putLandInPlay(player, singleLand, retval);
                        return retval;
                    }
                    else
                    {
                        // This local maxCMC is the highest getManaMathCMC over the whole hand, the
                        // land included, and is compared with the mana currently castable in
                        // retval.maxCMC.
                        foreach (Card c in player.hand.cards)
                        {
                            int cmc = c.getManaMathCMC();
                            if (cmc > maxCMC)
                            {
                                maxCMC = cmc;
                            }
                        }
                        if (maxCMC > retval.maxCMC)
                        {
                            putLandInPlay(player, singleLand, retval);
                            return retval;
                        }
                        else
                        {
                            retval.dontPlayLand = true;
                            return retval;
                        }
                    }
                }
            }
            else if (colorNeeded == null && cyclerLand != null && numberLandsInHand == player.hand.cards.Count)
            {
                //cycle the land.
                retval.needsCycling = cyclerLand;
                return retval;
            }
            else
            {
                // General case: first find the best spell castable with no land drop at all, as
                // the baseline the land trials must beat.
                LandPlayInfo currentCardToPlay = findBestPlay(player, nonLandCards, xCards, null, 0, retval);

                // The trials count only spells whose mana value reaches min_netGeneric, which is
                // one more than the net generic mana of the baseline payment. With no baseline
                // payment it stays 1; a baseline paid by two modes of netGeneric 1 each gives 3.
                int min_netGeneric = 1;
                if (currentCardToPlay.manaToTap != null)
                {
                    foreach (ManaMode m in currentCardToPlay.manaToTap)
                    {
                        min_netGeneric = min_netGeneric + m.netGeneric;
                    }
                }
                List<Card> nonCiptLands = new List<Card>(nonCiptLandTypes.Values);
                List<LandPlayInfo> nonCiptPlays = null;
                // With no land that would enter untapped, the baseline spell is kept and the land
                // is picked by the NoMatterRules methods, which ignore the spell.
                if (nonCiptLands.Count == 0)
                {
                    retval.manaToTap = currentCardToPlay.manaToTap;
                    retval.cardToPlay = currentCardToPlay.cardToPlay;
                    if (colorNeeded != null)
                    {
                        doColorNeededNoMatterRules(player, colorNeeded, ciptLandTypes, nonCiptLandTypes,retval);
                    }
                    else
                    {
                        doNoColorNeededNoMatterRules(player, ciptLandTypes, nonCiptLandTypes, retval);
                    }
                }
                else
                {
                    LandPlayInfo bareMinimumLPI = new LandPlayInfo();
                    bareMinimumLPI.manaToTap = currentCardToPlay.manaToTap;
                    bareMinimumLPI.cardToPlay = currentCardToPlay.cardToPlay;
                    // maxCMC is raised by one while trials run, as each trial land adds one
                    // untapped source, and is lowered again after the loop.
                    retval.maxCMC = retval.maxCMC + 1;
                    foreach (Card c in nonCiptLands)
                    {
                        List<Card> savedManaProducers = new List<Card> (retval.sortedManaProducers);
                       
                        // Each trial moves the land from hand to board and into the producers, so
                        // findBestPlay and the player's helpers see it. All three changes are
                        // undone at the end of the iteration, but the land returns at the end of
                        // the hand list.
                        player.hand.cards.Remove(c);
                        player.board.cards.Add(c);
                        retval.sortedManaProducers.Add(c);
                        retval.sortedManaProducers = player.sortManaProducers(retval.sortedManaProducers);
                        LandPlayInfo nonCiptLPI = findBestPlay(player, nonLandCards, xCards, colorNeeded, min_netGeneric, retval);
                        if (nonCiptLPI.manaToTap != null)
                        {
                            // A trial that beats the best mana value so far starts a new list of
                            // plays. A trial that ties it joins the list, but only after some
                            // trial has beaten the baseline, so ties with the no-land play are
                            // never recorded. For example, a baseline of 2 and trials of 3, 3 and
                            // 2 give a list of the two plays worth 3.
                            if (ManaMode.getCMCFromList(nonCiptLPI.manaToTap) > ManaMode.getCMCFromList(bareMinimumLPI.manaToTap))
                            {
                                nonCiptPlays = new List<LandPlayInfo>();
                                nonCiptLPI.landJustPlayed = c;
                                nonCiptPlays.Add(nonCiptLPI);
                                bareMinimumLPI = nonCiptLPI;
                            }
                            else if (ManaMode.getCMCFromList(nonCiptLPI.manaToTap) == ManaMode.getCMCFromList(bareMinimumLPI.manaToTap) && nonCiptPlays!=null)
                            {
                                nonCiptLPI.landJustPlayed = c;
                                nonCiptPlays.Add(nonCiptLPI);
                            }
                        }
                        player.hand.cards.Add(c);
                        player.board.cards.Remove(c);
                        // The saved copy restores the producer list, dropping the trial land and
                        // the re-sort.
                        retval.sortedManaProducers = savedManaProducers;
                    }
                    retval.maxCMC = retval.maxCMC - 1;
                    // No untapped land enabled a bigger play, so the play castable without the
                    // land drop is kept and the land choice falls back to rules that ignore what
                    // gets cast.
                    if (nonCiptPlays == null)
                    {
                        retval.manaToTap = currentCardToPlay.manaToTap;
                        retval.cardToPlay = currentCardToPlay.cardToPlay;
                        if (colorNeeded != null)
                        {
                            doColorNeededNoMatterRules(player, colorNeeded, ciptLandTypes, nonCiptLandTypes,retval);
                        }
                        else
                        {
                            doNoColorNeededNoMatterRules(player, ciptLandTypes, nonCiptLandTypes, retval);
                        }
                        return retval;
                    }
                    else
                    {
                        //You will use one of these plays.
                        if (nonCiptPlays.Count == 1)
                        {
                            // A single best play fixes both the spell and the land; several tied
                            // plays are separated by the DoesMatter rule methods, which also put
                            // the chosen land into play.
                            retval.cardToPlay = nonCiptPlays[0].cardToPlay;
                            retval.manaToTap = nonCiptPlays[0].manaToTap;
                            putLandInPlay(player, nonCiptPlays[0].landJustPlayed, retval);
                            return retval;
                        }
                        else if (colorNeeded != null)
                        {
                            doColorNeededDoesMatterRules(player, nonCiptPlays, colorNeeded, retval);
                            return retval;
                        }
                        else
                        {
                            doNoColorNeededDoesMatterRules(player, nonCiptPlays, retval);
                            return retval;
                        }
                    }
                }
            }
            return retval;
        }
        /// <summary>
        /// Lands of type Generated_Card_Permanent_Land enter through their own ETB; other lands are
        /// appended to the board. In both cases landJustPlayed becomes the last card on the board,
        /// so it names the land only if the land ends up last there.
        /// </summary>
        private void putLandInPlay(Player player, Card land, LandPlayInfo retval)
        {
            player.hand.cards.Remove(land);
            if (land is Generated_Card_Permanent_Land)
            {
                ((Generated_Card_Permanent_Land)land).ETB(player);
            }
            else
            {
                player.board.cards.Add(land);
            }
            retval.landJustPlayed = player.board.cards[player.board.cards.Count - 1];
        }
        /// <summary>
        /// Returns the fixed-cost spell with the highest mana value, between min_cmc and the
        /// parent's maxCMC, that playIfPossible can pay from the parent's producers. Failing that,
        /// it returns the first X spell that wantToCast accepts and whose payment reaches min_cmc.
        /// If none qualifies, both manaToTap and cardToPlay stay null.
        /// </summary>
        public LandPlayInfo findBestPlay(Player player, List<Card> nonLandCards, List<Card> xCards, string colorNeeded, int min_cmc, LandPlayInfo parentLPI)
        {
            LandPlayInfo retval = new LandPlayInfo();

            // Bubble sort of the caller's list in place, into descending mana value; among equal
            // values, a card whose cost contains colorNeeded moves ahead of one whose cost does
            // not. For example, costs 2, 4, 3 end as 4, 3, 2.
            for (int i = 0; i < nonLandCards.Count - 1; i++)
            {
                for (int j = 0; j < nonLandCards.Count - i - 1; j++)
                {
                    if (nonLandCards[j].cost.CMC() < nonLandCards[j + 1].cost.CMC())
                    {
                        Card temp = nonLandCards[j];
                        nonLandCards[j] = nonLandCards[j + 1];
                        nonLandCards[j + 1] = temp;
                    }
                    else if (colorNeeded!=null && nonLandCards[j].cost.CMC() == nonLandCards[j + 1].cost.CMC())
                    {
                        if (!(nonLandCards[j].cost.contains(colorNeeded)) && nonLandCards[j + 1].cost.contains(colorNeeded))
                        {
                            Card temp = nonLandCards[j];
                            nonLandCards[j] = nonLandCards[j + 1];
                            nonLandCards[j + 1] = temp;
                        }
                    }
                }
            }
            // One FakeResources is regenerated here and shared by every payment attempt below.
            Player.FakeResources fake_resources = new Player.FakeResources();
            player.regenFakeResources(fake_resources);
            foreach (Card c in nonLandCards)
            {
                // The first card in sorted order that can be paid wins, which is the largest
                // affordable mana value within the bounds.
                if(c.cost.CMC() <= parentLPI.maxCMC && c.cost.CMC() >=min_cmc)
                {
                    retval.manaToTap = player.playIfPossible(c,parentLPI.sortedManaProducers,fake_resources);
                    if(retval.manaToTap != null)
                    {
                        retval.cardToPlay=c;
                        return retval;
                    }
                }
            }

            // X spells are tried only when no fixed-cost spell was returned. Their value is judged
            // by the mana they would tap, and a payment below min_cmc is reset to null so a
            // rejected payment is never returned.
            foreach (Card c in xCards)
            {
                if (c.wantToCast(parentLPI.maxCMC))
                {
                    retval.manaToTap = player.playIfPossible(c, parentLPI.sortedManaProducers, fake_resources);
                    if (retval.manaToTap != null)
                    {
                        if (ManaMode.getCMCFromList(retval.manaToTap) >= min_cmc)
                        {
                            retval.cardToPlay = c;
                            return retval;
                        }
                        else
                        {
                            retval.manaToTap = null;
                        }
                    }
                }
            }
            return retval;
        }
        /// <summary>
        /// Chooses among tied land trials when a colour is needed. It narrows the plays to those
        /// whose land can eventually make colorNeeded. With several left, it prefers the first
        /// Fastland, then the first land with exactly one mana mode, then the first play. With none
        /// able to make the colour, it takes the first play overall. The chosen land is put into
        /// play and its spell and payment are copied into retval.
        /// </summary>
        public void doColorNeededDoesMatterRules(Player player, List<LandPlayInfo> nonCiptPlays, String colorNeeded, LandPlayInfo retval)
        {
            List<LandPlayInfo> mostLikely = new List<LandPlayInfo>();
            foreach (LandPlayInfo lpi in nonCiptPlays)
            {
                if (lpi.landJustPlayed.canEventuallyMakeColor(colorNeeded))
                {
                    mostLikely.Add(lpi);
                }
            }
            if (mostLikely.Count == 1)
            {
                retval.manaToTap = mostLikely[0].manaToTap;
                retval.cardToPlay = mostLikely[0].cardToPlay;
                putLandInPlay(player, mostLikely[0].landJustPlayed, retval);
                return;
            }
            else if (mostLikely.Count != 0)
            {
                foreach (LandPlayInfo lpi in mostLikely)
                {
                    if (lpi.landJustPlayed.IsA("Fastland"))
                    {
                        retval.manaToTap = lpi.manaToTap;
                        retval.cardToPlay = lpi.cardToPlay;
                        putLandInPlay(player, lpi.landJustPlayed, retval);
                        return;
                    }
                }
                foreach (LandPlayInfo lpi in mostLikely)
                {
                    // A land whose getManaModes returns null is not counted as single-mode.
                    if (lpi.landJustPlayed.getManaModes() != null && lpi.landJustPlayed.getManaModes().Count() == 1)
                    {
                        retval.manaToTap = lpi.manaToTap;
                        retval.cardToPlay = lpi.cardToPlay;
                        putLandInPlay(player, lpi.landJustPlayed, retval);
                        return;
                    }
                }
                //just do what you can.
                retval.manaToTap = mostLikely[0].manaToTap;
                retval.cardToPlay = mostLikely[0].cardToPlay;
                putLandInPlay(player, mostLikely[0].landJustPlayed, retval);
                return;
            }
            else
            {
                //no land can make the color we want- not happening.
                //who cares- just do the first one
                retval.manaToTap = nonCiptPlays[0].manaToTap;
                retval.cardToPlay = nonCiptPlays[0].cardToPlay;
                putLandInPlay(player, nonCiptPlays[0].landJustPlayed, retval);
                return;
            }
        }
        /// <summary>
        /// Without a needed colour, the first play whose land is a Fastland wins. Failing that, the
        /// last play whose land has exactly one mana mode wins, and failing that, the first play.
        /// </summary>
        public void doNoColorNeededDoesMatterRules(Player player, List<LandPlayInfo> nonCiptPlays, LandPlayInfo retval)
        {
            LandPlayInfo fl = null;
            LandPlayInfo sm = null;
            foreach (LandPlayInfo lpi in nonCiptPlays)
            {
                if (lpi.landJustPlayed.IsA("Fastland"))
                {
                    fl = lpi;
                    break;
                }
                if (lpi.landJustPlayed.getManaModes() != null && lpi.landJustPlayed.getManaModes().Count() == 1)
                {
                    sm = lpi;
                }
            }
            if (fl != null)
            {
                retval.manaToTap = fl.manaToTap;
                retval.cardToPlay = fl.cardToPlay;
                putLandInPlay(player, fl.landJustPlayed, retval);
                return;
            }
            else if (sm != null)
            {
                retval.manaToTap = sm.manaToTap;
                retval.cardToPlay = sm.cardToPlay;
                putLandInPlay(player, sm.landJustPlayed, retval);
                return;
            }
            else
            {
                //who cares- just do the first one
                retval.manaToTap = nonCiptPlays[0].manaToTap;
                retval.cardToPlay = nonCiptPlays[0].cardToPlay;
                putLandInPlay(player, nonCiptPlays[0].landJustPlayed, retval);
                return;
            }
        }
        /// <summary>
        /// Picks a land when the choice does not change the spell, trying in order: with one or two
        /// lands on the board, an untapped Fastland that can make colorNeeded; a non-Cycler from
        /// ciptLands whose wouldAlwaysEnterTapped is true and that makes the colour; any non-Cycler
        /// from ciptLands that makes it; Cycler lands that make it, under the magicNumber test;
        /// with an empty board, an untapped Fastland that makes it; any untapped land that makes
        /// it; then fallbacks that ignore colour.
        /// </summary>
        public void doColorNeededNoMatterRules(Player player, String colorNeeded, Dictionary<int, Card> ciptLandTypes, Dictionary<int, Card> nonCiptLandTypes, LandPlayInfo lpi)
        {
            //no matter what land we plan on playing.
            //lets select one with the correct color.
            int numberLandsInPlay = 0;
            List<Card> ciptLands = ciptLandTypes.Values.ToList();
            List<Card> nonCiptLands = nonCiptLandTypes.Values.ToList();
            foreach (Card c in player.board.cards)
            {
                if (c.isLand)
                {
                    numberLandsInPlay = numberLandsInPlay + 1;
                }
            }
            if (1 == numberLandsInPlay || 2 == numberLandsInPlay)
            {
                //see if there is a fastland we can play
                if (nonCiptLands.Count != 0)
                {
                    foreach (Card c in nonCiptLands)
                    {
                        if (c.IsA("Fastland"))
                        {
                            if (c.canEventuallyMakeColor(colorNeeded))
                            {
                                putLandInPlay(player, c, lpi);
                                return;
                            }
                        }
                    }
                }
            }
            foreach (Card c in ciptLands)
            {
                if (c.wouldAlwaysEnterTapped())
                {
                    if (c.canEventuallyMakeColor(colorNeeded) && !c.IsA("Cycler"))
                    {
                        putLandInPlay(player, c, lpi);
                        return;
                    }
                }
            }
            foreach (Card c in ciptLands)
            {
                if (c.canEventuallyMakeColor(colorNeeded) && !c.IsA("Cycler"))
                {
                    putLandInPlay(player, c, lpi);
                    return;
                }
            }
            double magicNumber = (double)player.actualDeck.numberLands / player.actualDeck.cards.Count;
            magicNumber = magicNumber * (6.5 + player.myTurns);
            int numLandsInHand = 0;
            foreach (Card c in player.hand.cards)
            {
                if (c.isLand)
                {
                    numLandsInHand = numLandsInHand + 1;
                }
            }
            // senseOfLandsInDeck is lands in hand plus lands on the board. With 2 of each it is 4,
            // below a magicNumber of 4.04, so a Cycler land that makes the colour is played.
            double senseOfLandsInDeck = numLandsInHand + numberLandsInPlay;
            foreach (Card c in ciptLands)
            {

                if (c.IsA("Cycler") && c.canEventuallyMakeColor(colorNeeded))
                {
                    if (senseOfLandsInDeck < magicNumber)
                    {
                        putLandInPlay(player, c, lpi);
                        return;
                    }
                    else
                    {
                        // When lands are not short, a Cycler is played only if no other land in
                        // hand can make the colour, leaving out other Cyclers in ciptLands.
                        bool hasOtherCiptToChose = false;
                        foreach (Card d in ciptLands)
                        {
                            if (!object.ReferenceEquals(c, d) && !d.IsA("Cycler") && d.canEventuallyMakeColor(colorNeeded))
                            {
                                hasOtherCiptToChose = true;
                            }
                        }
                        if (!hasOtherCiptToChose)
                        {
                            foreach (Card d in nonCiptLands)
                            {
                                if (d.canEventuallyMakeColor(colorNeeded))
                                {
                                    hasOtherCiptToChose = true;
                                }
                            }
                            if (!hasOtherCiptToChose)
                            {
                                putLandInPlay(player, c, lpi);
                                return;
                            }
                        }
                    }
                }
            }
            if (0 == numberLandsInPlay)
            {
                if (nonCiptLands.Count != 0)
                {
                    foreach (Card c in nonCiptLands)
                    {
                        if (c.IsA("Fastland"))
                        {
                            if (c.canEventuallyMakeColor(colorNeeded))
                            {
                                putLandInPlay(player, c, lpi);
                                return;
                            }
                        }
                    }
                }
            }
            Card nonCiptCanMakeColor = null;
            foreach (Card c in nonCiptLands)
            {
                if (c.canEventuallyMakeColor(colorNeeded))
                {
                    nonCiptCanMakeColor = c;
                    ManaMode[] maybeDualLand = c.getManaModes();
                    // Among untapped lands that make the colour, one with a null or single-entry
                    // mana mode list is played at once; otherwise the last one found is played
                    // below.
                    if (maybeDualLand == null || maybeDualLand.Length == 1)
                    {
                        putLandInPlay(player, c, lpi);
                        return;
                    }
                }
            }
            if (nonCiptCanMakeColor != null)
            {
                putLandInPlay(player, nonCiptCanMakeColor, lpi);
                return;
            }




            //if we get here- no land in our hand can sufficiently make the color we need.
            //just do the first one.

            foreach(Card c in ciptLands)
            {
                // No land could be played for its colour, so the first non-Cycler from ciptLands
                // is played, else the first non-Cycler untapped land.
                if(!c.IsA("Cycler"))
                {
                    putLandInPlay(player, c, lpi);
                    return;
                }
            }
            foreach (Card c in nonCiptLands)
            {
                if (!c.IsA("Cycler"))
                {
                    putLandInPlay(player, c, lpi);
                    return;
                }
            }
            // Only non-Cycler lands are considered in these last steps; when none is found,
            // dontPlayLand is set and no land is played.
            if (senseOfLandsInDeck < magicNumber)
            {
                foreach (Card c in ciptLands)
                {
                    if (!c.IsA("Cycler"))
                    {
                        putLandInPlay(player, c, lpi);
                        return;
                    }
                }
            }
            //I don't actually see how this is possible.
            lpi.dontPlayLand = true;
        }
        /// <summary>
        /// Colour-free version, trying in order: with one or two lands on the board, the first
        /// untapped Fastland; the first non-Cycler from ciptLands whose wouldAlwaysEnterTapped is
        /// true; any non-Cycler from ciptLands; with an empty board, an untapped Fastland; the
        /// first untapped land of any kind. Lands from ciptLands are thus preferred over untapped
        /// ones, except Fastlands when the board is small.
        /// </summary>
        public void doNoColorNeededNoMatterRules(Player player, Dictionary<int, Card> ciptLandTypes, Dictionary<int, Card> nonCiptLandTypes, LandPlayInfo lpi)
        {


            //first of all, if there is only one or two lands on the board- and we got a fast land
            //in our hand- play it always.
            int numberLandsInPlay = 0;
            List<Card> ciptLands = ciptLandTypes.Values.ToList();
            List<Card> nonCiptLands = nonCiptLandTypes.Values.ToList();

            foreach (Card c in player.board.cards)
            {
                if (c.isLand)
                {
                    numberLandsInPlay = numberLandsInPlay + 1;
                }
            }
            if (1 == numberLandsInPlay || 2 == numberLandsInPlay)
            {
                //see if there is a fastland we can play
                if (nonCiptLands.Count != 0)
                {
                    foreach (Card c in nonCiptLands)
                    {
                        if (c.IsA("Fastland"))
                        {
                            putLandInPlay(player, c, lpi);
                            return;
                        }
                    }
                }
            }
            foreach (Card c in ciptLands)
            {
                if (c.wouldAlwaysEnterTapped() && !c.IsA("Cycler"))
                {
                    {
                        putLandInPlay(player, c, lpi);
                        return;
                    }
                }
            }
            foreach (Card c in ciptLands)
            {
                if (!c.IsA("Cycler"))
                {
                    putLandInPlay(player, c, lpi);
                    return;
                }
            }
            if (0 == numberLandsInPlay)
            {
                if (nonCiptLands.Count != 0)
                {
                    foreach (Card c in nonCiptLands)
                    {
                        if (c.IsA("Fastland"))
                        {
                            putLandInPlay(player, c, lpi);
                            return;
                        }
                    }
                }
            }
            if (nonCiptLands.Count != 0)
            {
                putLandInPlay(player, nonCiptLands[0], lpi);
                return;
            }
            else
            {
                // Only Cyclers can remain in ciptLands here; the first is played when lands in
                // hand plus on the board fall below magicNumber, otherwise dontPlayLand is set.
                if (ciptLands.Count != 0)
                {
                    double magicNumber = (double)player.actualDeck.numberLands / player.actualDeck.cards.Count;
                    magicNumber = magicNumber * (6.5 + player.myTurns);
                    int numLandsInHand = 0;
                    foreach (Card c in player.hand.cards)
                    {
                        if (c.isLand)
                        {
                            numLandsInHand = numLandsInHand + 1;
                        }
                    }
                    double senseOfLandsInDeck = numLandsInHand + numberLandsInPlay;
                    if (senseOfLandsInDeck < magicNumber)
                    {
                        //put something in.
                        //doesn't matter what
                        putLandInPlay(player, ciptLands[0], lpi);
                        return;
                    }
                }
                lpi.dontPlayLand = true;
            }
        }
    }
    /// <summary>
    /// Mutable result filled in step by step by the decision methods; putLandInPlay records the
    /// land in it.
    /// </summary>
    public class LandPlayInfo
    {
        /// <summary>
        /// Mana modes to activate to pay for cardToPlay; null when no spell was found.
        /// </summary>
        public List<ManaMode> manaToTap;
        public Card cardToPlay;
        /// <summary>
        /// The land put onto the board by putLandInPlay, or, in a trial result, the untapped land
        /// that play depends on.
        /// </summary>
        public Card landJustPlayed;
        /// <summary>
        /// Largest mana value the sorted producers can pay; playLand raises it by one when the
        /// played land is untapped.
        /// </summary>
        public int maxCMC;
        /// <summary>
        /// Mana-producing cards in the order sortManaProducers gives; findBestPlay pays from this
        /// list.
        /// </summary>
        public List<Card> sortedManaProducers;
        /// <summary>
        /// Set on paths that end without choosing a land, and by playLand when a cycling cost
        /// cannot be paid.
        /// </summary>
        public bool dontPlayLand = false;
        /// <summary>
        /// Card the decision wants cycled; playLand keeps looping while this is non-null.
        /// </summary>
        public Card needsCycling = null;
        /// <summary>
        /// Number of cycles carried out within one playLand call.
        /// </summary>
        public int landsCycled = 0;
    }
}
