/*
 * Drives a Unity stats screen for the deck selected in game data. Start fills two text fields with
 * that deck's list, the slider callbacks relabel their captions, and three button handlers start
 * coroutines. runDecklistSave replaces the current deck with one parsed from the decklist field.
 * runManaTune feeds the deck through repeated ManaUseOptimizer3 passes, using settings read from
 * the sliders, toggles and dropdown, and then saves the result. runMultipleLoops plays games with
 * the deck and reports the average turn count. All three reach the deck through
 * GameStateManagerFactory's currentDeckId and deckList, and they yield null between steps so the
 * screen redraws mid-run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

using System.Runtime;

public class StatsSceneController : MonoBehaviour {
    public Text statsText;
    public InputField decklistText;
    public InputField decklistTextByID;
    public Image loadingBarImage;
    public GameObject loadingBar;
    public Button buttonManaTune;
    public Button buttonHomeNav;
    public Slider thinkingLevel;
    public Slider gameTurnsSlider;
    public Slider colorGreedPenaltySlider; //Slider to control greediness of colored decks
    public Text colorGreedText;
    public Text thinkingLevelText;
    public Text gameTurnsText;
    public Toggle toggleCurve;
    public Toggle toggleBattle;
    public Toggle toggleDrops;
    public Dropdown myDeckSizeDropdown;

    /// <summary>
    /// Game count for runMultipleLoops. runManaTune declares a local variable with the same name,
    /// which hides this field there.
    /// </summary>
    public int loopCount = 10;
    // Use this for initialization
    void Start () {
        string currentDeckId = null;
        Deck myDeck = null;
        try {
            currentDeckId = GameStateManagerFactory.instance.getGameData ().currentDeckId;
            myDeck = GameStateManagerFactory.instance.getGameData ().deckList [currentDeckId];
            decklistText.text = myDeck.translateUIDeck_To_mtgDeck ().printDeckListByCounts_Dec_Format ();
            decklistTextByID.text = myDeck.mtg2Deck.printDeckListByCounts_Multiverse_Format ();
        } catch (Exception e) {
            decklistText.text += "BOOM: error in GamestateMgrFac.decklist()... " + e.ToString ();
        }
    }

    /// <summary>
    /// Turned off when a long coroutine starts and back on when it ends, so home navigation and
    /// another tune cannot begin mid-run.
    /// </summary>
    private void buttonsInteractable (bool interactable) {
        buttonHomeNav.interactable = interactable;
        buttonManaTune.interactable = interactable;
    }

    //*****************************************************************
    //* ColorGreedPenalty Slider to adjust colors
    //* greedy colors = 1
    //* splashy colors = 2 to 3
    //* conservative colors = 4 and up
    //*****************************************************************
    public void SetSliderValue_ColorGreedPenalty (float sliderValue) {
        // The float argument is ignored and the slider is read and rounded instead. For example,
        // 2.6 shows "Splashy Colors 3", and any value at or below 1 gets the greedy label.
        int value = (int) Mathf.Round (colorGreedPenaltySlider.value);
        if (value <= 1)
            colorGreedText.text = "Greedy Colors " + value;
        if (value >= 2 && value <= 3)
            colorGreedText.text = "Splashy Colors " + value;
        if (value >= 4)
            colorGreedText.text = "Conservative Colors" + value;
    }
    //*****************************************************************
    //* END ColorGreedPenalty
    //*****************************************************************

    public void SetSliderValue_GameTurns (float sliderValue) {
        // The rounded turn count maps to a label: 3 or less is Aggro, 4 and 5 are Midrange, and 6
        // and up is Control.
        int value = (int) Mathf.Round (gameTurnsSlider.value);
        if (value <= 3)
            gameTurnsText.text = "Aggro " + value;
        if (value > 3 && value < 6)
            gameTurnsText.text = "Midrange " + value;
        if (value >= 6)
            gameTurnsText.text = "Control " + value;
    }

    public void SetSliderValue_ThinkTime (float sliderValue) {
        thinkingLevelText.text = "Think " + Mathf.Round (thinkingLevel.value) + " secs";
    }

    public void startClickManaTune () {
        LoggingUtils.Log ("Start");
        // StartCoroutine returns at the coroutine's first yield, so "End" is logged before tuning
        // finishes.
        StartCoroutine (runManaTune ());
        LoggingUtils.Log ("End");
    }

    public void startClickDecklistSave () {
        LoggingUtils.Log ("Start DecklistSave");
        StartCoroutine (runDecklistSave ());
        LoggingUtils.Log ("End Decklist Save");
    }

    public IEnumerator runDecklistSave () {
        LoggingUtils.Log ("Start");
        /****************************
         * INITIALIZATION PHASE
         ****************************/
        string theDeckId = null;
        Deck myDeck = null;
        // The stats text starts as a copy of the decklist field, and checkpoint or error messages
        // are appended to it.
        statsText.text = this.decklistText.text;
        //load the incoming deck per normal commander flow.
        try {
            theDeckId = GameStateManagerFactory.instance.getGameData ().currentDeckId;
            myDeck = GameStateManagerFactory.instance.getGameData ().deckList [theDeckId];
            statsText.text += "CHECKPOINT: Loaded decklist";
        } catch (Exception e) {
            statsText.text += "BOOM: error in GamestateMgrFac.decklist()... " + e.ToString ();
        }
        yield return null; //let system update screen
        //load card list that has colors and count data
        Dictionary<int, Card> cardList = null;
        try {
            TextAsset txtAsset = (TextAsset) Resources.Load ("Cards/CardsCSV");
            // If loading the resource or parsing it throws, cardList stays null and is passed as
            // is to the clipboard parser and the translation below.
            cardList = Card.loadAllCardsFromCSV (txtAsset.text);
            statsText.text += "CHECKPOINT: loaded cardList";
        } catch (Exception e) {
            statsText.text += "BOOM: error in card list load... " + e.ToString ();
        }
        yield return null; //let system update screen
        //decklistText holds the clipboard decklist
        string message = "";
        // The deck read from game data above is replaced here by the deck parsed from the
        // clipboard text, saved under the current deck's id.
        myDeck = Deck.loadDeck_MTGGOLDFISH_clipboard (decklistText.text, cardList, false, out message);
        // The parsed deck takes the current deck's id before it is translated to the UI form and
        // saved to game state.
        myDeck.deckId = theDeckId;
        LoggingUtils.Log ("Done clipboard: " + message);
        LoggingUtils.Log ("UI Deck count " + myDeck.totalCardCount);
        myDeck.translateMtgDeck_To_UIDeck (cardList);
        LoggingUtils.Log ("Done translate to UI Deck");
        LoggingUtils.Log ("mtg Deck count " + myDeck.mtg2Deck.totalCardCount ());

        myDeck.saveDeckToGameState ();
        LoggingUtils.Log ("Done Save Gamestate");
        LoggingUtils.Log ("End");

    }

    private IEnumerator runManaTune () {
        /****************************
         * INITIALIZATION PHASE
         ****************************/
        buttonsInteractable (false);
        loadingBar.SetActive (true);
        // The cast truncates, so a think slider at 7.8 prints level 7 here while its caption shows
        // 8.
        statsText.text = "Optimization Level(" + (int) thinkingLevel.value + ")\n";
        yield return null; //let system update screen

        //Date and time
        DateTime startTime = DateTime.Now;
        statsText.text += "START " + startTime.ToString ("d") + "\n";
        yield return null; //let system update screen

        //load the incoming deck per normal commander flow.
        string theDeckId = null;
        Deck myDeck = null;
        try {
            theDeckId = GameStateManagerFactory.instance.getGameData ().currentDeckId;
            myDeck = GameStateManagerFactory.instance.getGameData ().deckList [theDeckId];
            statsText.text += "CHECKPOINT: Loaded decklist";
        } catch (Exception e) {
            statsText.text += "BOOM: error in GamestateMgrFac.decklist()... " + e.ToString ();
            // Without a deck there is nothing to tune: the screen is given back.
            loadingBar.SetActive (false);
            buttonsInteractable (true);
            yield break;
        }
        yield return null; //let system update screen

        //load card list that has colors and count data
        Dictionary<int, Card> cardList = null;
        try {
            TextAsset txtAsset = (TextAsset) Resources.Load ("Cards/CardsCSV");
            cardList = Card.loadAllCardsFromCSV (txtAsset.text);
            statsText.text += "CHECKPOINT: loaded cardList";
        } catch (Exception e) {
            statsText.text += "BOOM: error in card list load... " + e.ToString ();
        }
        yield return null; //let system update screen

        /****************************
         * ASSIGN INPUT PARAMETERS
         ****************************/
        mtg2.ManaUseOptimizer3 muo = null;
        muo = new mtg2.ManaUseOptimizer3 ();
        int deckSize = 40;
        int gameLength = 15;
        // Dropdown entries 0 to 3 pick 30, 40, 60 or 100 cards. Any other value keeps 40.
        switch (myDeckSizeDropdown.value) {
            case 0:
                deckSize = 30;
                gameLength = 8;
                break;
            case 1:
                deckSize = 40;
                gameLength = 8;
                break;
            case 2:
                deckSize = 60;
                gameLength = 8;
                break;
            case 3:
                deckSize = 100;
                gameLength = 12;
                break;
        }
        // The rounded turns slider replaces the game length set in the switch, so only deckSize
        // comes from the dropdown.
        gameLength = (int) Mathf.Round (gameTurnsSlider.value);

        // The pass count is the truncated think level, with a floor of 10: level 4 runs 10 passes
        // and level 25 runs 25. state.t keeps the unclamped value.
        int loopCount = (int) thinkingLevel.value;
        if (loopCount < 10) {
            loopCount = 10;
        }
        GameEngineMTG.ManaUseOptimizerState state = new GameEngineMTG.ManaUseOptimizerState ();
        state.playsize = deckSize; //input
        state.gameLen = gameLength; //input
        state.t = (int) thinkingLevel.value; //Think Time
        state.num_returns = loopCount;
        state.formula_curve = toggleCurve.isOn;
        state.formula_player_damage = toggleBattle.isOn;
        state.formula_drops = toggleDrops.isOn;
        // Rounded the same way as the caption in SetSliderValue_ColorGreedPenalty, so the stored
        // penalty matches the number shown on screen.
        state.formula_colorGreedPenalty = (int) Math.Round (colorGreedPenaltySlider.value);
        statsText.text += "Pre Switches Debug (curve,dam,drop):" + state.formula_curve + state.formula_player_damage + state.formula_drops + "\n";
        statsText.text += "Pre Switches UI (curve,dam,drop):" + toggleCurve.isOn + toggleBattle.isOn + toggleDrops.isOn;

        /****************************
         * PROCESS PHASE
         ****************************/

        //getinput this deck in * MTG2.deck format
        mtg2.Deck resultDeck = null;
        try {
            // translateUIDeck_To_mtgDeck fills myDeck.mtg2Deck, and that object becomes the
            // starting deck for the passes.
            myDeck.translateUIDeck_To_mtgDeck ();
            resultDeck = myDeck.mtg2Deck;
            statsText.text += "CHECKPOINT: converted UI deck to mtgDeck";
        } catch (Exception e) {
            statsText.text += "BOOM: error in translateUIDecktomtgDeck... " + e.ToString ();
        }
        yield return null; //let system update screen

        for (var i = 0; i < loopCount; i++) {
            /****************************
             * OPTIMIZE ONE ITERATION
             ****************************/
            try {
                // Each pass starts from the deck the previous pass returned. The same state object
                // carries the cache and settings from one pass to the next.
                resultDeck = muo.optimize (resultDeck, state);
                statsText.text += "CHECKPOINT: muo.optimized an iteration.";
            } catch (Exception e) {
                statsText.text += "BOOM: error in MUO Optimizer... " + e.ToString ();
            }
            yield return null; //let system update screen

            //***********************************************************/
            //* RESTORE TOP VALUE AND CARD COUNT THAT MAXIMIZED SCORE
            //***********************************************************/
            GameEngineMTG.DeckPerfRecord searchSpaceDpr = resultDeck.dpr;
            GameEngineMTG.DeckPerfRecord bestDpr = state.perfCache.copyOfBestDpr ();
            if (bestDpr != null) {
                // For display, the deck is set to the best recorded configuration before its text
                // is printed.
                state.restoreDeckFromDpr (resultDeck, bestDpr);

                //***********************************************************/
                //* SCORING TEXT OUTPUT
                //***********************************************************/
                statsText.text = "-- " + "return #" + i + "/" + state.num_returns + " -- " + "Max_N = " + state.max_N + " -- " + "cache_size = " + state.perfCache.size () + " " + "hr1k" + "=" + state.perfCache.hr1k;

                //***********************************************************/
                //* SCORING COLOR TEXT OUTPUT
                //***********************************************************/
                statsText.text += "R=" + state.R + " " + "S=" + state.S + " " + "B=" + state.B + " " + "T=" + state.T;

                //***********************************************************/
                //* SCORING Performance TEXT OUTPUT
                //***********************************************************/
                double cachePerfPerSecond = state.perfCache.size () / ((DateTime.Now - startTime).TotalSeconds);
                statsText.text += "Cache Speed " + cachePerfPerSecond;

                //***********************************************************/
                //* SCORING PLAIN TEXT OUTPUT OF FIRST LINE SCORE
                //***********************************************************/
                double val = Math.Round ((resultDeck.dpr.sum_X * 100.0) / resultDeck.dpr.N);
                val = val / 100;
                if (resultDeck.dpr.N > 0) {
                    statsText.text += "score = " + val + " " + "N =" + resultDeck.dpr.N + "\n";
                } else {
                    statsText.text += "score = NaN " + "N=" + resultDeck.dpr.N + "\n";
                }

                //PRINT RESULTS WITH MANA CURVE 
                statsText.text += resultDeck.printManaCurve ();
                statsText.text += "\n\n" + resultDeck.printDeckListByCounts () + "\n\n";
                decklistText.text = resultDeck.printDeckListByCounts_Dec_Format ();
                decklistTextByID.text = resultDeck.printDeckListByCounts ();

                // Puts the search-space record back, so the next optimize call continues from the
                // search position rather than from the best deck.
                state.restoreDeckFromDpr (resultDeck, searchSpaceDpr);
            }
            // The deck name ends as "Pass" followed by the last index, for example "Pass 9" after
            // 10 passes.
            myDeck.deckName = "Pass " + i;
            myDeck.mtg2Deck = resultDeck;
            //View the result with percent loading complete
            if (loopCount > 0)
                loadingBarImage.fillAmount = (((float) i)) / loopCount;

            yield return null; //let system update screen
        }

        //********************************************
        //* FINALIZE PHASE
        //********************************************
        //SAVE THE RESULT DECK TO THE GAME STATE BEFORE EXIT
        myDeck.translateMtgDeck_To_UIDeck (cardList);
        myDeck.saveDeckToGameState ();

        /****************************
         * FINALIZE PHASE
         ****************************/
        loadingBar.SetActive (false);
        buttonsInteractable (true);
        yield return null; //let system update screen

        //Date and time
        DateTime endTime = DateTime.Now;
        TimeSpan duration = endTime.Subtract (startTime);
        statsText.text += "END " + endTime.ToString ("d") + "\n";
        // Optimizer count per second over the whole run, rounded to a whole number.
        double speed = muo.count / duration.TotalSeconds;
        speed = (int) (Math.Round (speed));
        // duration.Seconds is only the seconds part of the TimeSpan, from 0 to 59, while the speed
        // above divides by TotalSeconds.
        statsText.text += "\n" +
            "DURATION " + duration.Seconds + "\n" +
            "SPEED PPS:" + speed.ToString () +
            " MUO Count " + muo.count;

        /****************************
         * ALWAYS FIN
         ****************************/
        loadingBar.SetActive (false);
        buttonsInteractable (true);
        yield return null; //let system update screen
    }

    public void startClick () {
        LoggingUtils.Log ("Start");
        StartCoroutine (runMultipleLoops ());
        LoggingUtils.Log ("End");
    }

    //this function just runs random games to count turns and outputs that into the stats text.
    private IEnumerator runMultipleLoops () {
        buttonsInteractable (false);
        loadingBar.SetActive (true);
        yield return null;
        DateTime startTime = DateTime.Now;
        int turnCount = 0;
        // The progress bar is updated and a frame yielded about every tenth of the games. With 250
        // games that happens at 0, 25, 50 and so on; with 10 or fewer it happens after every game.
        int tenPercentLoop = Math.Max (1, loopCount / 10);
        for (int i = 0; i < loopCount; i++) {
            // Each game is built fresh from the current deck and stored as currentGame.
            // startGameLoop returns that game's turn count, which is added to the total.
            GameStateManagerFactory.instance.getGameData ().currentGame = new MyGame (GameStateManagerFactory.instance.getGameData ().deckList [GameStateManagerFactory.instance.getGameData ().currentDeckId]);
            turnCount += GameStateManagerFactory.instance.getGameData ().currentGame.startGameLoop ();
            if (i % tenPercentLoop == 0) {
                loadingBarImage.fillAmount = (((float) i)) / loopCount;
                yield return null;
            }
        }
        DateTime endTime = DateTime.Now;
        // Duration() makes the elapsed time positive even though start minus end is negative. The
        // average uses integer division, so 47 turns over 10 games prints 4.
        string log = "Games: " + loopCount + "\n" + "Time Elapsed: " + (startTime - endTime).Duration ().TotalSeconds.ToString () + "\n" + "Avg. Turns per Game: " + turnCount / loopCount;
        statsText.text = log;
        loadingBar.SetActive (false);
        buttonsInteractable (true);
        yield return null;
    }

    // Update is called once per frame
    void Update () {

    }

    private void setStatsText (string text) {
        statsText.text = text;
    }
}
