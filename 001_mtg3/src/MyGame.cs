/*
 * Runs a self-playing match between GamePlay instances, one per player, alternating turns by
 * flipping a bool that selects slot 0 or 1. Each pass of startGameLoop acts on the current
 * player's phase and then advances it, and finishing combat_begin passes the turn. Decks come from
 * the constructor argument or, without one, from the saved game data's current deck.
 * runMultipleLoops repeats whole games to average their length.
 */
using static Constants;
using System;
using System.Collections.Generic;

public class MyGame : SomeGame
{
    private GamePlay[] currentGame = new GamePlay[Constants.Game.Rules.PlayersPerGame];
    /// <summary>
    /// false selects slot 0 and true selects slot 1, so only the first two slots are used.
    /// </summary>
    private bool currentGameTurnIndex = false;

    public MyGame(Deck deck = null)
    {
        if(deck==null)
        {
            this.initNewGame();
        }
        else
        {
            this.initNewGame(deck);
        }
    }

    /// <summary>
    /// Exactly two decks give each player its own deck. Otherwise a non-null first deck is used by
    /// all players, and an empty list or a null first deck falls back to the saved current deck.
    /// </summary>
    public MyGame(List<Deck> deckList)
    {
        if (deckList.Count.Equals(2))
        {
            this.initNewGame(deckList);
        }
        else if(deckList.Count > 0 && deckList[0]!= null)
        {
            this.initNewGame(deckList[0]);
        }
        else
        {
            this.initNewGame();
        }
    }

    public void initNewGame()
    {
        this.currentGameTurnIndex = false;
        for (int index = 0; index < this.currentGame.Length; index++)
        {
            this.currentGame[index] = new GamePlay();
            // currentDeckId must be a key of the saved deckList, or the lookup throws.
            currentGame[index].initGamePlay(GameStateManagerFactory.instance.getGameData().deckList[GameStateManagerFactory.instance.getGameData().currentDeckId]);
        }
    }

    public void initNewGame(Deck deck)
    {
        currentGameTurnIndex = false;
        for (int index = 0; index < this.currentGame.Length; index++)
        {
            this.currentGame[index] = new GamePlay();
            currentGame[index].initGamePlay(deck);
        }
    }

    public void initNewGame(List<Deck> deckList)
    {
        currentGameTurnIndex = false;
        for (int index = 0; index < this.currentGame.Length; index++)
        {
            this.currentGame[index] = new GamePlay();
            // Indexes deckList by player slot, so it needs at least as many decks as there are
            // slots.
            currentGame[index].initGamePlay(deckList[index]);
        }
    }

    /// <summary>
    /// The turn count of the player who just acted is raised before switching, so each GamePlay
    /// counts only its own turns.
    /// </summary>
    public override void nextTurn()
    {
        this.getCurrentGame().TurnCount++;
        this.switchGameTurn();
    }

    public override GamePlay getCurrentGame()
    {
        return this.currentGame[this.getCurrentGameTurn()];
    }

    public override GamePlay getOpponentGame()
    {
        return this.currentGame[this.getCurrentGameTurn(true)];
    }

    private void switchGameTurn()
    {
        this.currentGameTurnIndex = !this.currentGameTurnIndex;
    }

    public override int getCurrentGameTurn(bool getOpponentGame = false)
    {
        if(getOpponentGame)
        {
            if (currentGameTurnIndex)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        if (currentGameTurnIndex)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Keeps going while the current player still has cards in library, hand or battlefield. It
    /// stops once that player's turn count passes 25 or either player's life is 0 or less. In
    /// main_first the order is land, then mana, then sorcery-speed plays from hand, battlefield and
    /// graveyard, then instants, so mana exists before spells are chosen. Returns the current
    /// player's turn count at exit.
    /// </summary>
    public override int startGameLoop()
    {
        while (getCurrentGame().Library.Count > 0 || getCurrentGame().Hand.Count > 0 || getCurrentGame().Battlefield.Count > 0)
        {
            if (getCurrentGame().TurnCount > 25 || getCurrentGame().LifeCount <= 0 || getOpponentGame().LifeCount <= 0)
            {
                break;
            }

            switch (getCurrentGame().Phase)
            {
                case Constants.Game.Phase.main_first:
                    this.playCardList(Constants.Game.Zone.hand, getCurrentGame().playLandFromHand());
                    this.playCardList(Constants.Game.Zone.battlefield, getCurrentGame().generatePossibleMana());
                    this.playCardList(Constants.Game.Zone.hand, getCurrentGame().playPossibleSorceries(getCurrentGame().Hand));
                    this.playCardList(Constants.Game.Zone.battlefield, getCurrentGame().playPossibleSorceries(getCurrentGame().Battlefield));
                    this.playCardList(Constants.Game.Zone.graveyard, getCurrentGame().playPossibleSorceries(getCurrentGame().Graveyard));
                    this.playCardList(Constants.Game.Zone.hand, getCurrentGame().playPossibleInstants());
                    break;

                case Constants.Game.Phase.untap:
                    break;

                case Constants.Game.Phase.upkeep:
                    break;

                case Constants.Game.Phase.draw:
                    break;
                case Constants.Game.Phase.combat_begin:
                    this.combat();
                    break;
            }
            // Every pass advances the phase, even when nothing was done.
            this.onNextPhaseClick();
        }
        return getCurrentGame().TurnCount;
    }

    private void playCardList(Constants.Game.Zone zone, List<GameCard> gameCardList)
    {
        Dictionary<int, int> letsTrackCards = new Dictionary<int, int>();
        foreach (GameCard card in gameCardList)
        {
            if(!letsTrackCards.ContainsKey(card.card.id))
            {
                letsTrackCards.Add(card.card.id, 0);
            }
            else
            {
                letsTrackCards[card.card.id]++;
            }
            getCurrentGame().playCard(card);
        }
    }

    /// <summary>
    /// Cycles wait_for_turn, untap (untap all), draw (draw the per-turn count), main_first and
    /// combat_begin, then returns to wait_for_turn and hands the turn to the next player.
    /// </summary>
    private void onNextPhaseClick()
    {
        switch (this.getCurrentGame().Phase)
        {
            case Constants.Game.Phase.wait_for_turn:
                this.getCurrentGame().Phase = Constants.Game.Phase.untap;
                this.getCurrentGame().untapAllCards();
                break;
            case Constants.Game.Phase.untap:
                this.getCurrentGame().Phase = Constants.Game.Phase.draw;
                this.getCurrentGame().draw(Constants.Game.Rules.DefaultDrawEachTurnCardCount);
                break;
            case Constants.Game.Phase.draw:
                this.getCurrentGame().Phase = Constants.Game.Phase.main_first;
                break;
            case Constants.Game.Phase.main_first:
                this.getCurrentGame().Phase = Constants.Game.Phase.combat_begin;
                break;
            case Constants.Game.Phase.combat_begin:
                this.getCurrentGame().Phase = Constants.Game.Phase.wait_for_turn;
                this.nextTurn();
                break;
        }
    }

    /// <summary>
    /// Builds a fresh game per loop with the same deck for both sides. The average uses integer
    /// division, so 47 turns over 5 games gives 9, and zero loops give 0. Duration makes the
    /// elapsed time positive.
    /// </summary>
    public static String runMultipleLoops(int loopCount, Deck deck)
    {
        DateTime startTime = DateTime.Now;
        int totalTurnCount = 0;
        for (int index = 0; index < loopCount; index++)
        {
            MyGame myGame = new MyGame(deck);
            totalTurnCount += myGame.startGameLoop();
        }

        DateTime endTime = DateTime.Now;
        int averageTurnCount = loopCount > 0 ? totalTurnCount / loopCount : 0;
        return $"Games: {loopCount}\nStart: {startTime}\nEnd: {endTime}\nElapsed: {startTime.Subtract(endTime).Duration()}\nAvg. Turns per Game: {averageTurnCount}";
    }

    /// <summary>
    /// Every creature from chooseAttackersBlockers attacks unblocked, and the defender loses their
    /// total power: a 2/2 and a 3/1 cost 5 life. Returns an empty string when none attack.
    /// </summary>
    public String combat(GamePlay attacker, GamePlay blocker)
    {
        String returnString = "";
        List<GameCard> attackList = attacker.chooseAttackersBlockers();
        if(attackList.Count > 0)
        {
            int damage = 0;
            returnString += "\nATTACK";
            foreach (GameCard card in attackList)
            {
                damage+= card.card.power;
                returnString += $"\n{card.card.name} {card.card.power}/{card.card.toughness}";
            }
            blocker.loseLife(damage);
            returnString += $"\nLose Life: {damage}";
        }
        return returnString;
    }

    /// <summary>
    /// The current player attacks the opponent.
    /// </summary>
    public override String combat()
    {
        return combat(getCurrentGame(), getOpponentGame());
    }
}
