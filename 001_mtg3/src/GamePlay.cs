/*
 * Simulates one player's side of a card game. A deck is expanded into shuffled card instances, and
 * each instance moves between zone lists (library, hand, battlefield, graveyard, exile) as it is
 * drawn, paid for and played. Mana lives in a per-color pool. The selector methods
 * (generatePossibleMana, playPossibleSorceries, chooseAttackersBlockers, playPossibleInstants)
 * test costs against a scratch copy of that pool, while playCard pays from the real pool and then
 * runs the card's effects and zone move. Each card carries variants, and after a zone change the
 * variant whose fromZone matches the new zone becomes the active one. initGamePlay must run first,
 * and hand and handDictionary must stay in step.
 */
using static Constants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class GamePlay
{
    private Deck deck;
    private List<GameCard> library;
    private List<GameCard> hand;
    private List<GameCard> battlefield;
    private List<GameCard> graveyard;
    private List<GameCard> exile;

    /// <summary>
    /// Hand cards grouped by type string. addCardToHand puts each card here, and changeCardZone
    /// removes it when it leaves hand, so chooseRandomCardFromHandByType can pick by type.
    /// </summary>
    private Dictionary<string, List<GameCard>> handDictionary;
    private List<GameCard> cast;
    private List<GameCard> stack;
    private List<GameCard> emblem;
    private List<GameCard> look;
    /// <summary>
    /// Real mana pool keyed by single color letter (G, R, W, B, U, C). Untapping cards empties it.
    /// </summary>
    private Dictionary<string, int> manaCount;
    /// <summary>
    /// Scratch copy of manaCount used only by cost checks. Selectors reset it and then spend from
    /// it, so one candidate list is not built from more mana than the pool holds.
    /// </summary>
    private Dictionary<string, int> tempManaCountCostCheck;

    private int lifeCount;
    private int turnCount;
    /// <summary>
    /// Turn in which a land was last played. Starting at -1 lets a land be played on turn 0.
    /// </summary>
    private int landPlayedInTurn;

    private Constants.Game.Phase phase;

    public GamePlay()
    {
        // Every color key must exist, since the mana methods index by color letter and a missing
        // key throws KeyNotFoundException.
        manaCount = new Dictionary<string, int>() { { Constants.Card.Color.G.ToString(),0}, { Constants.Card.Color.R.ToString(), 0 }, { Constants.Card.Color.W.ToString(), 0 }, { Constants.Card.Color.B.ToString(), 0 }, { Constants.Card.Color.U.ToString(), 0 }, { Constants.Card.Color.C.ToString(), 0 } };
        tempManaCountCostCheck = new Dictionary<string, int>(manaCount);
        library = new List<GameCard>();
        hand = new List<GameCard>();
        battlefield = new List<GameCard>();
        graveyard = new List<GameCard>();
        exile = new List<GameCard>();

        handDictionary = new Dictionary<string, List<GameCard>>();
    }

    public void initGamePlay(Deck deck)
    {
        this.deck = deck;

        // The library is filled and shuffled before the opening draw, so the hand comes from a
        // random order.
        this.initLibrary();

        this.draw(Constants.Game.Rules.PlayerFirstDrawCardCount);
        // The phase is set after the opening draw, so no extra draw happens here. The game loop
        // moves from draw straight to main_first.
        this.phase = Constants.Game.Phase.draw;
        this.lifeCount = Constants.Game.Rules.PlayerStartingLife;
        this.turnCount = 0;
        // Because -1 is less than turn 0, playCard and playLand allow one land in the first turn.
        landPlayedInTurn = -1;
    }

    /// <summary>
    /// Counts only hand cards whose type is exactly "land" and returns true for 0 or 1 of them. For
    /// example, a seven-card hand with one land gives true.
    /// </summary>
    public bool have_zero_or_one_lands()
    {
        Int32 landCount = 0;
        foreach (var card in this.Hand)
        {
            if("land" == card.card.type)
            {
                landCount++;
            }
        }
        if(0 == landCount || 1 == landCount)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Appends to the existing library, so calling it twice on one instance would double the cards.
    /// The type lists are added in a fixed order, and only the shuffle randomizes them.
    /// </summary>
    public void initLibrary()
    {
        library.AddRange(this.getCardsFromList(this.deck.landCardList.Values.ToList()));
        library.AddRange(this.getCardsFromList(this.deck.creatureCardList.Values.ToList()));
        library.AddRange(this.getCardsFromList(this.deck.artifactCardList.Values.ToList()));
        library.AddRange(this.getCardsFromList(this.deck.enchantmentCardList.Values.ToList()));
        library.AddRange(this.getCardsFromList(this.deck.instantCardList.Values.ToList()));
        library.AddRange(this.getCardsFromList(this.deck.planeswalkerCardList.Values.ToList()));
        library.AddRange(this.getCardsFromList(this.deck.sorceryCardList.Values.ToList()));

        CommonUtils.shuffle(library);
    }

    /// <summary>
    /// Expands each deck entry into cardCount separate GameCards. An entry with cardCount 4 yields
    /// four instances, and a count of 0 or less yields none.
    /// </summary>
    private List<GameCard> getCardsFromList(List<DeckCard> deckCardList)
    {
        List<GameCard> returnList = new List<GameCard>();

        foreach (DeckCard deckCard in deckCardList)
        {
            for(int i = 0; i < deckCard.cardCount; i++)
            {
                returnList.Add(new GameCard(deckCard.card));
            }
        }
        return returnList;
    }

    /// <summary>
    /// Untaps only lands, but empties the whole pool, including mana not yet spent.
    /// </summary>
    public void untapAllLands()
    {
        foreach (var card in this.battlefield)
        {
            if (card.card.type.Equals(Constants.Card.Type.land.ToString()))
            {
                card.isTapped = false;
            }
        }
        this.resetManaCount();
    }

    /// <summary>
    /// Untaps every battlefield card and empties both the real and scratch pools, so mana left from
    /// the previous turn is discarded.
    /// </summary>
    public void untapAllCards()
    {
        foreach (var card in this.battlefield)
        {
            if (card.isTapped)
            {
                card.isTapped = false;
            }
        }
        this.resetManaCount();
    }

    /// <summary>
    /// Keeps hand and handDictionary in step. A type seen for the first time gets a new list.
    /// </summary>
    private void addCardToHand(GameCard card)
    {
        this.hand.Add(card);

        if (!this.handDictionary.ContainsKey(card.card.type))
        {
            this.handDictionary.Add(card.card.type, new List<GameCard>());
        }
        this.handDictionary[card.card.type].Add(card);
    }

    /// <summary>
    /// Takes cards from the front of the library. If fewer than cardCount remain it draws them all:
    /// with 3 left and cardCount 7 it draws 3. An empty library draws nothing.
    /// </summary>
    public void draw(int cardCount)
    {
        if (this.library.Count > 0)
        {
            if (this.library.Count >= cardCount)
            {
                // The GetRange copy is iterated before RemoveRange, so the library is not changed
                // during the loop.
                foreach (var card in this.library.GetRange(0, cardCount))
                {
                    card.zone = Constants.Game.Zone.hand;
                    this.addCardToHand(card);
                }
                this.library.RemoveRange(0, cardCount);
            }
            else
            {
                foreach (var card in this.library)
                {
                    card.zone = Constants.Game.Zone.hand;
                    this.addCardToHand(card);
                }
                this.library.Clear();
            }
        }
    }

    /// <summary>
    /// Core zone move. It removes the card from the source list, appends it to the target and
    /// stamps the current turn in turnCardPlayed, which later blocks reuse in the same turn. It
    /// then switches the active variant to one matching the new zone. removeFromHand must be true
    /// when leaving hand so handDictionary is updated too.
    /// </summary>
    private void changeCardZone(GameCard card, ref List<GameCard> from, ref List<GameCard> to, Constants.Game.Zone newCardZone, bool removeFromHand=false)
    {
        from.Remove(card);
        to.Add(card);
        card.zone = newCardZone;
        if(removeFromHand)
        {
            this.handDictionary[card.card.type].Remove(card);
        }
        card.turnCardPlayed = this.turnCount;
        // getCardForThisZone changes card.card on the same object, so the new variant takes effect
        // even though the local reassignment is discarded.
        card = this.getCardForThisZone(card);
    }

    /// <summary>
    /// Finds the zone lists by reflection, so each Zone name used here must equal a list field name
    /// of this class. A target of none leaves the card where it is.
    /// </summary>
    private void moveCardToZone(GameCard card, Constants.Game.Zone from, Constants.Game.Zone to)
    {
        if (!to.Equals(Constants.Game.Zone.none))
        {
            List<GameCard> fromList = (List<GameCard>) this.GetType().GetField(from.ToString(), BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(this);
            List<GameCard> toList = (List<GameCard>)this.GetType().GetField(to.ToString(), BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(this);
            // If the card is not in the expected source list, its own zone field is used instead.
            // from is updated too, so the hand flag below matches the list actually used.
            if (!fromList.Contains(card))
            {
                fromList = (List<GameCard>)this.GetType().GetField(card.zone.ToString(), BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(this);
                from = card.zone;
            }

            this.changeCardZone(card, ref fromList, ref toList, to, (from.Equals(Constants.Game.Zone.hand)));
        }
    }

    /// <summary>
    /// Makes the active variant a battlefield-to-graveyard play with no cost, so the next play of
    /// this card moves it to the graveyard.
    /// </summary>
    private void updateCardForBattlefield(GameCard card)
    {
        card.card.fromZone = Constants.Game.Zone.battlefield;
        card.card.toZone = Constants.Game.Zone.graveyard;
        card.card.costToPlay.Clear();
    }

    /// <summary>
    /// Adds a variant that plays from the battlefield with only a tap cost, no effects and no
    /// target zone. After the move into the battlefield, getCardForThisZone can select it, and
    /// playing it then taps the creature in place.
    /// </summary>
    private void creatureHitsBattlefield(GameCard gameCard)
    {
        Card card = new Card(gameCard.card);
        
        card.variantId = gameCard.card.id;
        card.fromZone = Constants.Game.Zone.battlefield;
        card.toZone = Constants.Game.Zone.none;

        card.costToPlay.Clear();
        card.costToPlay.Add(Effect.newEmptyEffect(Constants.Effect.Type.tap.ToString()));

        card.effects.Clear();

        gameCard.cardVariants.Add(card);
    }
    
    /// <summary>
    /// True only for a creature whose active variant moves from hand to battlefield.
    /// </summary>
    private bool isCreatureHittingBattlefield(GameCard gameCard)
    {
        if(gameCard.card.type.Equals(Constants.Card.Type.creature.ToString()))
        {
            if(gameCard.card.fromZone.Equals(Constants.Game.Zone.hand))
            {
                if (gameCard.card.toZone.Equals(Constants.Game.Zone.battlefield))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Matches the tap-only variant made by creatureHitsBattlefield (battlefield, no target zone,
    /// no effects) and returns its tapped state.
    /// </summary>
    private bool isCreatureTappedInBattlefield(GameCard gameCard)
    {
        if (gameCard.card.type.Equals(Constants.Card.Type.creature.ToString()))
        {
            if (gameCard.card.fromZone.Equals(Constants.Game.Zone.battlefield))
            {
                if (gameCard.card.toZone.Equals(Constants.Game.Zone.none))
                {
                    if (gameCard.card.effects.Count.Equals(0))
                    {
                        return gameCard.isTapped;
                    }
                }
            }
        }
        return false;
    }

    private void creatureTappedInBattlefield(GameCard gameCard)
    {
    }

    /// <summary>
    /// Chooses one of three paths. A creature entering play gets its battlefield variant, a tapped
    /// battlefield creature goes to creatureTappedInBattlefield, and any other card runs each
    /// effect in order. The zone move from the variant's fromZone to toZone comes last, so the
    /// variant picked for the new zone plays no part in this play's effects.
    /// </summary>
    private void playCardEffect(GameCard card)
    {
        if(this.isCreatureHittingBattlefield(card))
        {
            this.creatureHitsBattlefield(card);
        }
        else if(this.isCreatureTappedInBattlefield(card))
        {
            this.creatureTappedInBattlefield(card);
        }
        else
        {
            foreach (var effect in card.card.effects)
            {
                // Effect names are parsed case-insensitively, and a name that is not in
                // Constants.Effect.Type throws ArgumentException.
                Constants.Effect.Type function = (Constants.Effect.Type) Enum.Parse(typeof(Constants.Effect.Type), effect.func, true);
                if (function == Constants.Effect.Type.payMana)
                {
                    // A payMana effect reads param[0] as the generic cost and param[1] as the
                    // colored cost, and spends from the real pool.
                    this.isManaAvailable(effect.param[0].ToString(), effect.param[1].ToString());
                }
                else
                {
                    effect.invokeEffectFunction().ToString();
                }
            }
        }

        this.moveCardToZone(card, card.card.fromZone, card.card.toZone);
    }

    /// <summary>
    /// Picks at random among the variants whose fromZone equals the card's current zone. If none
    /// match, the current variant stays.
    /// </summary>
    private GameCard getCardForThisZone(GameCard card)
    {
        List<Card> list = card.cardVariants.FindAll(tempCard => tempCard.fromZone.Equals(card.zone));
        if (list.Count > 0)
        {
            card.card = list[new Random().Next(list.Count)];
        }
            
        return card;
    }

    private GameCard getDefaultCard(GameCard card)
    {
        if (card.cardVariants.Count > 0)
        {
            card.card = card.cardVariants[card.cardVariants.Count];

            return card;
        }
        return null;
    }

    /// <summary>
    /// Effects run only after every cost is paid. If a cost fails nothing is played, but costs paid
    /// earlier in the list stay paid.
    /// </summary>
    private void payCardCostAndPlay(GameCard card)
    {
        if(this.payCardCost(card))
        {
            this.playCardEffect(card);
        }
    }

    /// <summary>
    /// Returns at most one land, the first in hand order, or an empty list if the hand has none.
    /// Playing it is left to the caller.
    /// </summary>
    public List<GameCard> playLandFromHand()
    {
        List<GameCard> cardList = new List<GameCard>();
        foreach (var card in this.hand)
        {
            if (card.card.type.Equals(Constants.Card.Type.land.ToString()))
            {
                cardList.Add(card);
                break;
            }
        }
        return cardList;
    }

    /// <summary>
    /// Lists untapped battlefield cards that can produce mana and whose cost passes the
    /// scratch-pool check. The scratch pool is reset first, so earlier checks do not reduce it.
    /// </summary>
    public List<GameCard> generatePossibleMana()
    {
        List<GameCard> cardList = new List<GameCard>();
        this.resetTempMana();
        foreach (var card in this.battlefield)
        {
            if(card.canProduceMana() && this.canPayCardCost(card) && !card.isTapped)
            {
                cardList.Add(card);
            }
        }
        return cardList;
    }

    /// <summary>
    /// Works for any zone list the caller passes. The scratch pool is reset once and each passing
    /// check spends from it. With 3 mana and two cards with generic cost 2, only the first is
    /// listed.
    /// </summary>
    public List<GameCard> playPossibleSorceries(List<GameCard> zoneCardList)
    {
        List<GameCard> cardList = new List<GameCard>();
        this.resetTempMana();
        foreach (var card in zoneCardList)
        {
            if (this.canPayCardCost(card) && card.card.speed.Equals(Constants.Game.Speed.sorcery)
                && !card.card.type.Equals(Constants.Card.Type.land.ToString()) //We simmply  don't want to play lands after this point
                && !card.isTapped) //Also avoid tapped cards. These are being used to pay mana
            {
                // Cards that entered the battlefield this turn are skipped.
                if (card.zone.Equals(Constants.Game.Zone.battlefield) && card.turnCardPlayed.Equals(this.turnCount)) //Creatures and others can't be played to battlefield and tapped in same turn
                {
                    continue;
                }
                cardList.Add(card);
            }
        }
        return cardList;
    }

    /// <summary>
    /// Returns battlefield creatures that pass the cost check and did not arrive this turn. Tapped
    /// state is not checked here.
    /// </summary>
    public List<GameCard> chooseAttackersBlockers()
    {
        List<GameCard> cardList = new List<GameCard>();
        this.resetTempMana();
        foreach (var card in this.battlefield)
        {
            if (this.canPayCardCost(card) && card.card.speed.Equals(Constants.Game.Speed.sorcery)
                && card.card.type.Equals(Constants.Card.Type.creature.ToString())
                ) 
            {
                if (!card.turnCardPlayed.Equals(this.turnCount)) //Creatures and others can't be played to battlefield and tapped in same turn
                {
                    cardList.Add(card);
                }
            }
        }
        return cardList;
    }

    /// <summary>
    /// Returns instant-speed hand cards that pass the scratch-pool check. Lands are excluded.
    /// </summary>
    public List<GameCard> playPossibleInstants()
    {
        List<GameCard> cardList = new List<GameCard>();
        this.resetTempMana();
        foreach (var card in this.hand)
        {
            if (this.canPayCardCost(card) && card.card.speed.Equals(Constants.Game.Speed.instant) 
                && !card.card.type.Equals(Constants.Card.Type.land.ToString()) //We simmply  don't want to play lands after this point
                ) 
            {
                cardList.Add(card);
            }
        }
        return cardList;
    }

    /// <summary>
    /// Decides whether a card may be played now, then pays for it and plays it. Instants pass in
    /// any phase. Other cards pass only in main_first or main_second, and then by zone: from
    /// library never, from hand always except a second land in the same turn, and from battlefield
    /// or graveyard only if the card did not enter that zone this turn. Other zones and phases
    /// leave playCard false.
    /// </summary>
    public void playCard(GameCard card)
    {
        bool playCard = false;
        GameCard gameCard = card;
        if (card != null)
        {
            if (card.card.speed.Equals(Constants.Game.Speed.instant))
            {
                playCard = true;
            }
            
            else if(this.phase.Equals(Constants.Game.Phase.main_first) || this.phase.Equals(Constants.Game.Phase.main_second))
            {
                switch (card.zone)
                {
                    case Constants.Game.Zone.library: //If library we don't know what the card is...can't play
                        playCard = false;
                        break;

                    case Constants.Game.Zone.hand: //If still in hand...
                        if(card.card.type.Equals(Constants.Card.Type.land.ToString())) //if it's a land...
                        {
                            if(!(this.landPlayedInTurn < this.turnCount))
                            {
                                break;
                            }
                            else
                            {
                                playCard = true;
                                // Recorded before paying, so the land counts as played for the
                                // turn even if its costs then fail.
                                this.landPlayedInTurn = this.turnCount; //we only play one land a turn
                            }
                        }
                        else
                        {
                            playCard = true; //else play other non-land, non-instant cards that are in our hand
                        }
                        break;

                    case Constants.Game.Zone.battlefield:

                        if(card.turnCardPlayed.Equals(this.turnCount)) /*If we're in battlefield 
                                                            * and just played this card this turn...
                                                            * don't it.
                                                            */
                        {
                            playCard = false;
                        }
                        else
                        {
                            playCard = true; /* Otherwise play this card...* /
                                              */
                        }
                        break;

                    case Constants.Game.Zone.graveyard:

                        if (card.turnCardPlayed.Equals(this.turnCount)) /*If we're in graveyard 
                                                            * and just played this card this turn...
                                                            * don't it.
                                                            */
                        {
                            playCard = false;
                        }
                        else
                        {
                            playCard = true; /* Otherwise play this card...* /
                                              */
                        }
                        break;
                }
            }
        }
        else
        {
            card = gameCard;
            if (card != null && card.turnCardPlayed < this.turnCount)
            {
                this.updateCardForBattlefield(card);
                playCard = true;
            }
            else
            {
                playCard = false;
            }
        }

        if (playCard)
        {
            this.payCardCostAndPlay(card);
        }
    }

    /// <summary>
    /// Changes nothing except the scratch pool. The card's zone must match the active variant's
    /// fromZone. A card with no cost passes. A payMana cost must fit the scratch pool, which is
    /// spent on success. A tap-only cost passes without looking at tapped state.
    /// </summary>
    public bool canPayCardCost(GameCard gameCard)
    {
        bool canPayCardCost = false;
        if(gameCard.zone.Equals(gameCard.card.fromZone))
        {
            if (gameCard.card.costToPlay.Count == 0)
            {
                canPayCardCost = true;
            }
            else if (this.hasCostOfType(gameCard, Constants.Effect.Type.payMana) && this.isManaAvailable(gameCard.card, true, true))
            {
                canPayCardCost = true;
            }
            else if (this.hasCostOfType(gameCard, Constants.Effect.Type.tap) && !this.hasCostOfType(gameCard, Constants.Effect.Type.payMana))
            {
                canPayCardCost = true;
            }
        }
        
        return canPayCardCost;
    }

    private bool hasCostOfType(GameCard gameCard, Constants.Effect.Type costEffect)
    {
        if (gameCard.card.costToPlay.FindAll(effect => effect.func.Equals(costEffect.ToString())).Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Pays each cost in order, from the real pool or by tapping, and stops at the first one that
    /// fails. Each payMana entry charges the card's full manaGeneric and manaColored, and unknown
    /// cost types count as paid. A card outside its variant's fromZone pays nothing and returns
    /// true.
    /// </summary>
    private bool payCardCost(GameCard card)
    {
        bool canPayCardCost = true;
        if (card.zone.Equals(card.card.fromZone))
        {
            if (card.card.costToPlay != null && card.card.costToPlay.Count > 0)
            {
                foreach (Effect cost in card.card.costToPlay)
                {
                    Constants.Effect.Type function = (Constants.Effect.Type)Enum.Parse(typeof(Constants.Effect.Type), cost.func, true);
                    switch (function)
                    {
                        case Constants.Effect.Type.payMana:
                            canPayCardCost = this.isManaAvailable(card.card, true);
                            break;
                        case Constants.Effect.Type.tap:
                            canPayCardCost = this.tapCard(card);
                            break;
                        default:
                            canPayCardCost = true;
                            break;
                    }
                    // A cost that cannot be paid ends the payment, so a later cost cannot hide it.
                    if (!canPayCardCost)
                        break;
                }
            }
        }
        return canPayCardCost;
    }

    /// <summary>
    /// The type must already be a key in handDictionary with at least one card, or the lookup or
    /// list access throws.
    /// </summary>
    public GameCard chooseRandomCardFromHandByType(Constants.Card.Type cardType)
    {
        int randomIndex = (new Random().Next(this.handDictionary[cardType.ToString()].Count));
        return this.handDictionary[cardType.ToString()][randomIndex];
    }

    public void resetTempMana()
    {
        tempManaCountCostCheck = new Dictionary<string, int>(manaCount);
    }

    /// <summary>
    /// Same steps as the isManaAvailable below, but against the scratch pool. The total check still
    /// uses the real pool.
    /// </summary>
    private bool isManaAvailableTempCostCheck(string manaGeneric, string manaColored, bool spendMana = true)
    {
        if (Card.convertedManaCost(manaGeneric, manaColored) <= this.totalManaCount())
        {

            Dictionary<string, int> tempManaCount = new Dictionary<string, int>(tempManaCountCostCheck);

            foreach (char color in manaColored)
            {
                if (tempManaCount[color.ToString()] >= 1)
                {
                    tempManaCount[color.ToString()] -= 1;
                }
                else
                {
                    return false;
                }
            }

            int manaGen = 0;
            int.TryParse(manaGeneric, out manaGen);
            for (int index = 0; index < manaGen; index++)
            {
                bool paidMana = false;
                foreach (string color in tempManaCount.Keys)
                {
                    if (tempManaCount[color] >= 1)
                    {
                        tempManaCount[color] -= 1;
                        paidMana = true;
                        break;
                    }
                }

                if (!paidMana)
                {
                    return false;
                }
            }

            if (spendMana)
            {
                this.tempManaCountCostCheck = tempManaCount;
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Pays colored symbols first, one per character from that color. It then pays the generic
    /// amount from whatever remains, each unit taken from the first color in the dictionary's order
    /// that has any left. All work is on a copy, so a failed payment leaves the pool unchanged.
    /// Example: with pool G2 R1, generic "1" and colored "G", G drops to 1, the generic unit takes
    /// G again, and the pool ends at G0 R1.
    /// </summary>
    private bool isManaAvailable(string manaGeneric, string manaColored, bool spendMana=true)
    {
        string loggerString = "";
        // Rejects early when the converted cost exceeds the whole pool.
        if (Card.convertedManaCost(manaGeneric, manaColored) <= this.totalManaCount())
        {
            loggerString = "Mana Paid: ";
            Dictionary<string, int> tempManaCount = new Dictionary<string, int>(manaCount);

            foreach(char color in manaColored)
            {
                if(tempManaCount[color.ToString()]>=1)
                {
                    tempManaCount[color.ToString()] -= 1;
                    loggerString += color.ToString();
                }
                else
                {
                    return false;
                }
            }
            int manaGen = 0;
            // A generic string that is not a number, such as an empty one, counts as 0.
            int.TryParse(manaGeneric, out manaGen);
            for (int index = 0; index < manaGen; index++)
            {
                bool paidMana = false;
                foreach(string color in tempManaCount.Keys)
                {
                    if (tempManaCount[color] >= 1)
                    {
                        tempManaCount[color] -= 1;
                        loggerString += color;
                        paidMana = true;
                        break;
                    }
                }

                if(!paidMana)
                {
                    return false;
                }
            }

            if(spendMana)
            {
                // Replaces the dictionary object, so references taken earlier through ManaCount
                // keep the old counts.
                this.manaCount = tempManaCount;
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Routes to the scratch-pool or real-pool check using the card's own mana fields.
    /// </summary>
    private bool isManaAvailable(Card card, bool spendMana = true, bool isTempCostCheck=false)
    {
        if (isTempCostCheck)
        {
            return this.isManaAvailableTempCostCheck(card.manaGeneric, card.manaColored, spendMana);
        }
        return this.isManaAvailable(card.manaGeneric, card.manaColored, spendMana);
    }

    /// <summary>
    /// Fails on a card that is already tapped, which makes a tap cost unpayable.
    /// </summary>
    private bool tapCard(GameCard card)
    {
        if (card.isTapped)
        {
            return false;
        }

        card.isTapped = true;
        return true;
    }

    /// <summary>
    /// Acts on lands only, by zone. From hand, a land moves to the battlefield during a main phase
    /// if no land was played this turn. On the battlefield, an untapped land adds its colored mana
    /// and taps. Other zones and non-land cards do nothing.
    /// </summary>
    public void playLand(GameCard card)
    {
        if (card.card.type.Equals(Constants.Card.Type.land.ToString()))
        {
            switch (card.zone)
            {
                case Constants.Game.Zone.library: //If library we don't know what the card is...can't play
                    break;

                case Constants.Game.Zone.hand: //If still in hand, and in correct Game.Phase
                    if ((this.phase.Equals(Constants.Game.Phase.main_first) || this.phase.Equals(Constants.Game.Phase.main_second)) && this.landPlayedInTurn < this.turnCount) //we only play one land a turn
                    {
                        this.moveCardToZone(card, Constants.Game.Zone.hand, Constants.Game.Zone.battlefield);
                        this.landPlayedInTurn = this.turnCount;
                    }
                    break;

                case Constants.Game.Zone.battlefield:
                    if (!card.isTapped)
                    {
                        this.addMana(card.card.manaColored);
                        card.isTapped = true;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Adds one mana per character, so "GG" adds 2 green, and each character must be a pool key.
    /// The scratch pool is then recopied so cost checks see the new mana.
    /// </summary>
    public void addMana(string manaColored)
    {
        foreach (char mana in manaColored)
        {
            this.updateManaCount(mana.ToString(), 1);
        }
        this.resetTempMana();
    }

    public void gainLife(int lifeCount)
    {
        this.lifeCount += lifeCount;
    }

    /// <summary>
    /// Life never goes below 0: with 3 life, losing 5 gives 0.
    /// </summary>
    public void loseLife(int lifeCount)
    {
        this.lifeCount -= lifeCount;
        if(this.lifeCount < 0)
        {
            this.lifeCount = 0;
        }
    }

    private int totalManaCount()
    {
        int total = 0;
        foreach (int count in this.manaCount.Values)
        {
            total += count;
        }
        return total;
    }

    /// <summary>
    /// Gives text like "G 0   R 2   ..." in pool key order.
    /// </summary>
    public String totalManaCountStr()
    {
        String manaCountStr = "";
        foreach (String color in this.manaCount.Keys)
        {
            manaCountStr += $"{color} {this.manaCount[color]}   ";
        }
        return manaCountStr;
    }

    private void updateManaCount(string color, int count)
    {
        this.manaCount[color] += count;
    }

    /// <summary>
    /// Sets each color to 0 in place, keeping the same dictionary, then recopies the scratch pool.
    /// </summary>
    private void resetManaCount()
    {
        this.manaCount[Constants.Card.Color.G.ToString()] = 0;
        this.manaCount[Constants.Card.Color.R.ToString()] = 0;
        this.manaCount[Constants.Card.Color.W.ToString()] = 0;
        this.manaCount[Constants.Card.Color.B.ToString()] = 0;
        this.manaCount[Constants.Card.Color.U.ToString()] = 0;
        this.manaCount[Constants.Card.Color.C.ToString()] = 0;
        this.resetTempMana();
    }

    private bool updateManaCount(Card card)
    {
        return true;
    }

    /// <summary>
    /// These properties hand out the live lists. Changing Hand through them bypasses
    /// handDictionary.
    /// </summary>
    public Deck Deck { get => deck; set => deck = value; }
    public List<GameCard> Library { get => library; set => library = value; }
    public List<GameCard> Hand { get => hand; set => hand = value; }
    public List<GameCard> Battlefield { get => battlefield; set => battlefield = value; }
    public List<GameCard> Graveyard { get => graveyard; set => graveyard = value; }
    public List<GameCard> Exile { get => exile; set => exile = value; }
    public List<GameCard> Cast { get => cast; set => cast = value; }
    public List<GameCard> Stack { get => stack; set => stack = value; }
    public List<GameCard> Emblem { get => emblem; set => emblem = value; }
    public List<GameCard> Look { get => look; set => look = value; }
    public Dictionary<string, int> ManaCount { get => manaCount; set => manaCount = value; }
    public Constants.Game.Phase Phase { get => phase; set => phase = value; }
    public int LifeCount { get => lifeCount; set => lifeCount = value; }
    public int TurnCount { get => turnCount; set => turnCount = value; }

    /// <summary>
    /// Reads always return an empty string and writes are discarded.
    /// </summary>
    public string Log
    {
        get
        {
            return "";
        }

        set
        {
        }
    }

    /// <summary>
    /// Gives the same total as totalManaCount, read through fixed color keys.
    /// </summary>
    public int getActualCountofActualMana()
    {
        return this.manaCount["G"] + this.manaCount["R"] + this.manaCount["B"] + this.manaCount["U"] + this.manaCount["W"] + this.manaCount["C"];
    }
}
