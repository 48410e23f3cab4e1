/*
 * Runs a step-by-step card game simulation in a Unity scene and keeps the on-screen zones,
 * counters and logs in step with it. A coroutine started in Start walks the current game through
 * its phases, waiting for a step or fast-forward button between actions, and plays cards by
 * calling onClick on the card objects it spawned. All game state is read through
 * GameStateManagerFactory.instance.getGameData().currentGame. Per-zone dictionaries map card ids
 * to spawned objects so a given copy of a card can be found again. After each phase change every
 * zone list and counter is rebuilt, and the play buttons can apply the same plays without waiting
 * for steps.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Constants;



public class BattleSceneController : MonoBehaviour
{
    [SerializeField]
    public Text resultText;
    [SerializeField]
    public InputField iterationCountInput;
    [SerializeField]
    public GameObject gameCardPrefab;
    [SerializeField]
    public GameObject handContainer;
    [SerializeField]
    public Text handCount;
    [SerializeField]
    public GameObject battlefieldContainer;
    [SerializeField]
    public Text battlefieldCount;
    [SerializeField]
    public GameObject graveyardContainer;
    [SerializeField]
    public Text graveyardCount;
    [SerializeField]
    public Text libraryCardCount;
    [SerializeField]
    public Text lifeCount;
    [SerializeField]
    public Text manaCount;
    [SerializeField]
    public Text cardStatusLog;
    [SerializeField]
    public Text phaseStatusLog;
    [SerializeField]
    public Text actionText;

    /// <summary>
    /// Maps a card id, as a string, to the card objects spawned for that id in the hand. They are
    /// kept in display order, so copies of one card share a key and are told apart by their index
    /// in the list. The next two fields do the same for the battlefield and the graveyard.
    /// </summary>
    Dictionary<string, List<GameObject>> handGOs = new Dictionary<string, List<GameObject>>();
    Dictionary<string, List<GameObject>> battlefieldGOs = new Dictionary<string, List<GameObject>>();
    Dictionary<string, List<GameObject>> graveyardGOs = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// Set by onNextPhaseClick when it enters untap, draw or end_step, and read by
    /// autoNextPhaseMove.
    /// </summary>
    bool autoNextPhase = false;
    /// <summary>
    /// The button flags are polled by the coroutines. waitForNextClick clears the step flag after
    /// each wait, but the fast-forward flag is not cleared, so once it is set every later wait
    /// returns at once. The stop flag is checked only at the top of autoLoop's loop, so it takes
    /// effect after the current step's waits have finished.
    /// </summary>
    bool isNextStepClick;
    bool isFastForwardClick;
    bool isStopClick;

    private void Start()
    {

        // The whole game runs inside this coroutine and not in Update.
        StartCoroutine(autoLoop());
    }

    /// <summary>
    /// Creates a new MyGame as currentGame, so this must run before anything reads the current
    /// game. Only the hand is drawn here; the battlefield and graveyard containers wait for the
    /// first refreshAllLists.
    /// </summary>
    private void init()
    {
        GameStateManagerFactory.instance.getGameData().currentGame = new MyGame();
        // An empty argument makes setCardLogText append the game's own Log.
        setCardLogText(string.Empty);
        setCardLogText(string.Empty);
        refreshList(Game.Zone.hand);
        setManaCostText();
        setLibraryCountText();
        setLifeCountText();
        setPhaseLogText(GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Phase.ToString());
    }

    /// <summary>
    /// Rebuilds one zone's container from the current game's list. A zone without a case leaves the
    /// screen unchanged.
    /// </summary>
    public void refreshList(Game.Zone zone)
    {
        switch (zone)
        {
            case Game.Zone.hand:
                populateDeckList(GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Hand, this.handContainer, handGOs, handCount);
                break;
            case Game.Zone.battlefield:
                populateDeckList(GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Battlefield, this.battlefieldContainer, battlefieldGOs, battlefieldCount);
                break;
            case Game.Zone.graveyard:
                populateDeckList(GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Graveyard, this.graveyardContainer, graveyardGOs, graveyardCount);
                break;
            default:
                break;
        }
    }

    public void setManaCostText()
    {
        manaCount.text = GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().totalManaCountStr();
    }

    public void setLifeCountText()
    {
        // Concatenating with string.Empty turns the number into text.
        lifeCount.text = GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().LifeCount + string.Empty;
    }

    public void setLibraryCountText()
    {
        libraryCardCount.text = GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Library.Count + string.Empty;
    }

    public void setCardLogText(string log = "")
    {
        // The log is trimmed before appending. For example, 10002 characters become
        // Substring(5001, 5001), the last 5001 characters.
        if (cardStatusLog.text.Length > 10000)
        {
            cardStatusLog.text = cardStatusLog.text.Substring(cardStatusLog.text.Length / 2, cardStatusLog.text.Length / 2);
        }
        // The default empty argument means "append the game's Log", so callers pass string.Empty
        // to show what the game recorded.
        if (log.Equals(string.Empty))
        {
            cardStatusLog.text += GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Log;
        }
        else
        {
            cardStatusLog.text += log;
        }
        cardStatusLog.text += '\n' + "=======" + '\n';
        // A value of 0 scrolls the ScrollRect to the bottom so the newest entry is visible. This
        // needs a ScrollRect on the log's parent.
        cardStatusLog.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 0;
    }

    public void setActionText(string log)
    {
        actionText.text = log;
    }

    public void setPhaseLogText(string log)
    {
        // Shows the phase with a "P" prefix followed by the value of getCurrentGameTurn.
        phaseStatusLog.text = "P" + GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGameTurn() + " - PHASE: " + log;
    }

    /// <summary>
    /// Finds the spawned object for a zone, a card id and a copy index, then calls its onClick as
    /// if the player had clicked it. An unknown zone leaves an empty dictionary, and an unknown id
    /// does nothing.
    /// </summary>
    public void clickCard(Game.Zone zone, string cardId, int cardIndex)
    {
        GameObject gameCardObj;
        Dictionary<string, List<GameObject>> zoneList = new Dictionary<string, List<GameObject>>();
        switch (zone)
        {
            case Game.Zone.hand:
                zoneList = this.handGOs;
                break;
            case Game.Zone.battlefield:
                zoneList = this.battlefieldGOs;
                break;
            case Game.Zone.graveyard:
                zoneList = this.graveyardGOs;
                break;
            default:
                break;
        }
        if (zoneList.ContainsKey(cardId) && zoneList[cardId].Count > 0)
        {
            // An index past the end is clamped to the last copy. For example, with 2 copies an
            // index of 3 becomes 1.
            if (zoneList[cardId].Count <= cardIndex)
            {
                cardIndex = zoneList[cardId].Count - 1;
            }
            gameCardObj = zoneList[cardId][cardIndex];
            if (gameCardObj != null && gameCardObj.GetComponent<GameCardPrefabController>() != null)
            {
                gameCardObj.GetComponent<GameCardPrefabController>().onClick();
            }
        }
    }

    public void populateDeckList(List<GameCard> cardList, GameObject containerPanel, Dictionary<string, List<GameObject>> GOList, Text countText, bool isNewList = true)
    {
        // Creatures sort first, then the rest by their type string. For example, creature,
        // sorcery, land are shown as creature, land, sorcery. ToList makes a new list, so the
        // caller's list keeps its order.
        cardList = cardList.OrderBy((o) => { return (o.card.type.Equals(Constants.Card.Type.creature.ToString()) ? 1 : 2); }).ThenBy((o) => { return o.card.type; }).ToList();
        // When false, the existing objects are kept and only the width and count are updated.
        if (isNewList)
        {
            //populate the deck container with cardObjects
            //destory current deck card objects in container
            foreach (Transform child in containerPanel.transform)
            {
                // Unity's Destroy takes effect at the end of the frame, so the old children are
                // gone by the next frame.
                GameObject.Destroy(child.gameObject);
            }

            // Cleared so that the keys only point at the objects created below.
            GOList.Clear();

            foreach (var gameCard in cardList)
            {
                //instantiate new card and store in array for removing from deck list later
                GameObject cardObject = GameObject.Instantiate(gameCardPrefab);
                cardObject.transform.SetParent(containerPanel.transform);
                cardObject.GetComponent<GameCardPrefabController>().init(gameCard, this.gameObject);
                // Copies are appended in sorted order, so index n under an id is the nth copy
                // shown in the container.
                if (!GOList.ContainsKey(gameCard.card.id + string.Empty))
                {
                    GOList.Add(gameCard.card.id + string.Empty, new List<GameObject>());
                }
                GOList[gameCard.card.id + string.Empty].Add(cardObject);
            }
        }
        Vector2 rectXY = containerPanel.GetComponent<RectTransform>().sizeDelta;
        // The width is screen width × row percentage × card count. For example, at 1920 pixels, a
        // percentage of 0.1 and 5 cards it is 960; the height is kept.
        containerPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width * Constants.UI.cardRowWidthScreenPercentage * cardList.Count, rectXY.y);
        countText.text = cardList.Count + string.Empty;
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void nextStepClick()
    {
        this.isNextStepClick = true;
    }

    public void fastForwardClick()
    {
        this.isFastForwardClick = true;
    }

    public void stopClick()
    {
        this.isStopClick = true;
    }

    /// <summary>
    /// Polls once per frame until a step or fast-forward flag is set.
    /// </summary>
    IEnumerator waitForNextClick()
    {
        while (!this.isNextStepClick && !this.isFastForwardClick)
        {
            yield return null;
        }
        // Clearing the step flag makes each press release exactly one wait.
        this.isNextStepClick = false;
        if (this.isFastForwardClick)
        {
            //shorter wait
            yield return new WaitForSeconds(0);
        }
        else
        {
            //longer wait
            yield return null;
        }
    }

    /// <summary>
    /// Keeps looping while the library, hand or battlefield still holds a card and stop has not
    /// been pressed.
    /// </summary>
    IEnumerator autoLoop()
    {
        setCardLogText("Starting Auto Loop");
        init();
        setCardLogText("Press ► for next step.\n►► to auto loop.\n■ to stop the loop.");

        while ((GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Library.Count > 0 ||
            GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Hand.Count > 0 ||
            GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Battlefield.Count > 0) && !this.isStopClick)
        {
            // Checks both sides' life before each step. If either is 0 or less, the loop ends with
            // the game-over line and skips the final "Library Empty" message.
            if (GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().LifeCount <= 0 || GameStateManagerFactory.instance.getGameData().currentGame.getOpponentGame().LifeCount <= 0)
            {
                setCardLogText("GAME OVER: Turns " + GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().TurnCount);
                yield break;
            }

            // Waits for a button before doing the current phase's work.
            yield return StartCoroutine(waitForNextClick());

            // The card plays in main_first run in this fixed order. Land comes first, then mana is
            // generated, then sorceries from hand, battlefield and graveyard, and instants come
            // last. Mana must be generated before any spells can draw on it.
            switch (GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Phase)
            {
                // Untap and draw do their work when they are entered, in onNextPhaseClick, so
                // there is nothing left to do here.
                case Game.Phase.untap:
                case Game.Phase.draw:
                    break;
                case Game.Phase.main_first:
                    // Each argument list is built only when its line is reached, after the
                    // previous playCardList has finished, so it reflects the cards played before
                    // it.
                    yield return StartCoroutine(playCardList(Game.Zone.hand, GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().playLandFromHand()));
                    yield return StartCoroutine(playCardList(Game.Zone.battlefield, GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().generatePossibleMana()));
                    yield return StartCoroutine(playCardList(Game.Zone.hand, GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().playPossibleSorceries(GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Hand)));
                    yield return StartCoroutine(playCardList(Game.Zone.battlefield, GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().playPossibleSorceries(GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Battlefield)));
                    yield return StartCoroutine(playCardList(Game.Zone.graveyard, GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().playPossibleSorceries(GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Graveyard)));
                    yield return StartCoroutine(playCardList(Game.Zone.hand, GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().playPossibleInstants()));
                    break;
                case Game.Phase.combat_begin:
                    // Appends the combat result text to the card log.
                    setCardLogText(GameStateManagerFactory.instance.getGameData().currentGame.combat());
                    break;
                default:
                    break;
            }
            // Moves on by exactly one phase on each pass of the loop.
            onNextPhaseClick();
            yield return null;
        }
        // Reached whenever the loop condition fails, including after stop is pressed.
        setCardLogText("Library Empty - Loop End");
        yield return null;
    }

    /// <summary>
    /// Clicks each card in the list and waits for a step after each one. A copy index is counted
    /// per id, so the ids 7, 7, 9 give the indices 0, 1, 0, picking successive spawned copies.
    /// </summary>
    IEnumerator playCardList(Game.Zone zone, List<GameCard> gameCardList)
    {
        Dictionary<int, int> countByCardId = new Dictionary<int, int>();
        foreach (var gameCard in gameCardList)
        {
            //Wait for next step click
            if (!countByCardId.ContainsKey(gameCard.card.id))
            {
                countByCardId.Add(gameCard.card.id, 0);
            }
            else
            {
                countByCardId[gameCard.card.id]++;
            }
            clickCard(zone, gameCard.card.id + string.Empty, countByCardId[gameCard.card.id]);
            yield return StartCoroutine(waitForNextClick());
        }
    }

    public void onNextPhaseClick()
    {
        // Each case sets the following phase and then runs that phase's entry action. Untap clears
        // tapped state and Draw draws one card. Combat moves on to end_step after nextTurn, so the
        // turn counter changes before end_step.
        phaseStatusLog.text = string.Empty;
        // Reset first so that only the cases below that set it leave it true.
        autoNextPhase = false;
        switch (GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Phase)
        {
            case Game.Phase.end_step:
                GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Phase = Game.Phase.untap;
                GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().untapAllCards();
                setCardLogText(string.Empty);
                autoNextPhase = true;
                break;
            case Game.Phase.untap:
                GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Phase = Game.Phase.draw;
                GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().draw(Game.Rules.DefaultDrawEachTurnCardCount);
                setCardLogText(string.Empty);
                autoNextPhase = true;
                break;
            case Game.Phase.draw:
                GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Phase = Game.Phase.main_first;
                setActionText("Click on a card in your hand to Play.\nClick on a land in battlefield to Tap it.\nClick on a card in battlefield to cast its effect.");
                break;
            case Game.Phase.main_first:
                GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Phase = Game.Phase.combat_begin;
                // Leaving main_first only appends the game's log; combat itself runs in autoLoop
                // while the phase is combat_begin.
                setCardLogText(string.Empty);
                break;
            case Game.Phase.combat_begin:
                GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Phase = Game.Phase.end_step;
                GameStateManagerFactory.instance.getGameData().currentGame.nextTurn();
                setCardLogText("TURN CHANGE: " + GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGameTurn());
                autoNextPhase = true;
                break;
            default:
                break;
        }
        // Everything is redrawn after the phase's entry action, because draw, untap and nextTurn
        // can all change zones and counters.
        refreshAllLists();
        setLibraryCountText();
        setManaCostText();
        setLifeCountText();
        setPhaseLogText(GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Phase.ToString());
        setCardLogText("PHASE: " + GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().Phase.ToString());
    }

    IEnumerator autoNextPhaseMove()
    {
        // This only advances when the last phase change set autoNextPhase. That happens after
        // end_step, Untap and Combat; it does not happen after Draw or main_first.
        if (autoNextPhase)
        {
            // Waits one second before moving on, so an automatic phase change can be seen.
            yield return new WaitForSeconds(1f);
            onNextPhaseClick();
        }
    }

    /// <summary>
    /// Empties the action, card log and phase texts.
    /// </summary>
    private void clearAllText()
    {
        actionText.text = string.Empty;
        cardStatusLog.text = string.Empty;
        phaseStatusLog.text = string.Empty;
    }

    /// <summary>
    /// Draws one card and untaps all cards, appending the game's log after each. It then redraws
    /// the zones and the library count and leaves the phase unchanged.
    /// </summary>
    public void onDrawClick()
    {
        GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().draw(1);
        setCardLogText(string.Empty);
        GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().untapAllCards();
        setCardLogText(string.Empty);
        refreshAllLists();
        setLibraryCountText();
    }

    /// <summary>
    /// Rebuilds the hand, battlefield and graveyard containers one after another.
    /// </summary>
    public void refreshAllLists()
    {
        refreshList(Game.Zone.hand);
        refreshList(Game.Zone.battlefield);
        refreshList(Game.Zone.graveyard);
    }

    // The buttons play at once what the step loop's main_first case plays, for the current side.
    // They do not go through the playCardList coroutine, which waits for a step click after each
    // card and so would take the step loop's next click.
    public void onPlayLand()
    {
        // The land returned by playLandFromHand is played through playCards.
        playCards(game => game.playLandFromHand());
    }

    public void onCastCard()
    {
        playCards(game => game.generatePossibleMana(), game => game.playPossibleSorceries(game.Hand),
            game => game.playPossibleSorceries(game.Battlefield), game => game.playPossibleSorceries(game.Graveyard),
            game => game.playPossibleInstants());
    }

    // Each list is taken after the previous one is played (mana first), then the screen is refreshed once.
    void playCards(params System.Func<GamePlay, List<GameCard>>[] plays)
    {
        // The current side is fetched once, and every play in this call applies to that object.
        GamePlay game = GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame();
        foreach (var play in plays)
        {
            foreach (var gameCard in play(game))
            {
                // Plays through the game object directly and not by clicking spawned cards, so no
                // step wait is involved.
                game.playCard(gameCard);
            }
        }
        setCardLogText(string.Empty);
        refreshAllLists();
        setManaCostText();
        setLifeCountText();
    }

    /// <summary>
    /// A non-empty input replaces the default count. int.TryParse sets the count to 0 when the text
    /// is not a number.
    /// </summary>
    public void testComputation(int iterations = 100)
    {
        if (!this.iterationCountInput.text.Equals(string.Empty))
        {
            int.TryParse(this.iterationCountInput.text, out iterations);
        }
        testing();
    }

    void testing()
    {
    }

    /// <summary>
    /// Times four nested loops of the given size, so the total is iterations to the fourth power.
    /// For example, 10 gives 10000. Above 215 the count exceeds int range and wraps under C#'s
    /// default unchecked arithmetic.
    /// </summary>
    string simpleLoop(int iterations)
    {
        float startTime = Time.realtimeSinceStartup;
        int sum = 0;//count sum to prevent optimization by compiler
        int totalIterationCount = 0;
        for (int i = 0; i < iterations; i++)
        {
            sum += i;
            for (int ii = 0; ii < iterations; ii++)
            {
                sum += ii;
                for (int iii = 0; iii < iterations; iii++)
                {
                    sum += iii;
                    for (int iiii = 0; iiii < iterations; iiii++)
                    {
                        sum += iiii;
                        totalIterationCount++;
                    }
                }
            }
        }
        // The elapsed time is the difference between two readings of realtimeSinceStartup, in
        // seconds.
        return "Total nested loops: 4" +
            "\nIterations per loop: " + iterations +
            "\nTotal iteration count: " + totalIterationCount +
            "\nTime taken: " + (Time.realtimeSinceStartup - startTime) + "s";
    }

    /// <summary>
    /// Same timing shape as simpleLoop, with work at each level. A Card is built per outer pass,
    /// its text is searched per second-level pass, and its converted mana cost is read per
    /// third-level pass. The innermost loop only adds that cost, for iterations to the fourth power
    /// in total.
    /// </summary>
    string complexLoop(int iterations)
    {
        float startTime = Time.realtimeSinceStartup;
        int sum = 0;//count sum to prevent optimization by compiler
        int totalIterationCount = 0;
        for (int i = 0; i < iterations; i++)
        {
            Card cardView = new Card("G", "1", "Card", Constants.Card.Type.creature, "Card desc", 1, 1);

            for (int ii = 0; ii < iterations; ii++)
            {
                // The result of Contains is discarded; the call is there for its cost.
                cardView.allCardText().Contains(ii + string.Empty);
                for (int iii = 0; iii < iterations; iii++)
                {
                    int convertedManaCost = cardView.convertedManaCost();
                    for (int iiii = 0; iiii < iterations; iiii++)
                    {
                        sum += convertedManaCost;
                        totalIterationCount++;
                    }
                }
            }
        }
        return "Total nested loops: 4" +
            "\nIterations per loop: " + iterations +
            "\nTotal iteration count: " + totalIterationCount +
            "\nTime taken: " + (Time.realtimeSinceStartup - startTime) + "s";
    }
}
