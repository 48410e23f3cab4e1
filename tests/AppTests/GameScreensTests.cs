/*
 * Tests the GamePlay deck screen, the battle scene's steps and phases, the stats scene's play and
 * tune runs, and the saved game data across restarts. Data and CurrentDeck read the game state's
 * deck list keyed by the current deck id, so the tests can check the UI against the stored model
 * and against the gameData preference. ForestDeck sets up a forest-only current deck, and GoTo
 * moves to another scene through the menu.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The GamePlay deck screen, the battle and stats scenes, and the saved game data (GameData.deckList).</summary>
public class GameScreensTests : App
{
	/// <summary>
	/// These are prefixes. Child names such as SearchInput or Forest/AddButton are appended
	/// directly.
	/// </summary>
	const string Search = "Canvas/CardSearch/", Deck = "Canvas/DeckList/Deck/", Menu = "Canvas/MenuContainer/MenuPanel/";

	static GameData Data { get { return GameStateManagerUnity.instance.getGameData(); } }

	static global::Deck CurrentDeck { get { return Data.deckList[Data.currentDeckId]; } }

	/// <summary>Opens the GamePlay screen and puts that many forests in its new current deck.</summary>
	void ForestDeck(int count)
	{
		Do("load GamePlay", "type " + Search + "SearchInput forest", "click " + Search + "CardList/Cards/Forest/AddButton");
		// The first copy comes from the search list, so the loop adds only the remaining copies
		// from the deck tile.
		for (int i = 1; i < count; i++)
			Do("click " + Deck + "Forest/AddButton");
	}

	void GoTo(string button)
	{
		Do("click Canvas/MenuButton", "click " + Menu + button, "frames 3");
	}

	[Fact]
	public void GamePlay_SearchesPagesAndEditsTheCurrentDeck()
	{
		// The scroll is moved to the bottom first, so that the second page makes 40 active tiles.
		Do("load GamePlay", "slide " + Search + "CardScroll 0");
		Transform cards = Program.Find(Search + "CardList/Cards").transform;
		Assert.Equal(40, cards.Cast<Transform>().Count(t => t.gameObject.activeSelf));

		Do("click " + Search + "NumberFilters/5");
		var shown = cards.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<CardPrefabController>().Card).ToList();
		// The count label has to equal the number of active tiles after the cost-5 filter is
		// applied.
		Assert.Equal(shown.Count.ToString(), Text(Search + "CardCount"));
		Assert.All(shown, c => Assert.True(c.convertedManaCost() >= 5, c.name));
		Do("click " + Search + "NumberFilters/5", "type " + Search + "SearchInput forest", "click " + Search + "CardList/Cards/Forest/AddButton",
			"click " + Deck + "Forest/AddButton", "click " + Deck + "Forest/AddToSideboardButton");
		Assert.Equal("1", Text(Deck + "LAND/CountText"));
		Assert.Equal("1", Text(Deck + "SIDEBOARD/CountText"));
		// The sideboard copy's tile is named Forest#1, which keeps it apart from the main-deck
		// Forest tile. Removing it empties the sideboard and leaves the main deck's 1 Forest.
		Do("click " + Deck + "Forest#1/RemoveButton");
		Assert.Equal("0", Text(Deck + "SIDEBOARD/CountText"));
		Assert.Equal(1, CurrentDeck.landCardList["Forest"].cardCount);
		Assert.Empty(CurrentDeck.sideboard);

		Do("click Canvas/CollapseButton");
		Assert.True(Find<Animator>("Canvas").GetCurrentAnimatorStateInfo(0).IsName("Collapsed"));
		Do("click Canvas/ExpandButton");
		Assert.True(Find<Animator>("Canvas").GetCurrentAnimatorStateInfo(0).IsName("DefaultOpen"));
		Do("click Canvas/MenuButton", "click " + Menu + "RenameButton");
		// Rename closes the menu container, and the name field shows the current deck id.
		Assert.False(Program.Find("Canvas").transform.Find("MenuContainer").gameObject.activeSelf);
		Assert.Equal(Data.currentDeckId, Find<InputField>("Canvas/DeckNameInput").text);
		Do("type Canvas/DeckNameInput Greens");
		Assert.Equal("Greens", Text("Canvas/DeckNameInput/Placeholder"));
		Assert.Contains("\"deckName\":\"Greens\"", PlayerPrefs.GetString("gameData"));
	}

	[Fact]
	public void Battle_StepsThroughAGameOfTheCurrentDeck()
	{
		// Worked trace: 10 Forests give a 7-card hand and 3 in the library. One land is played, so
		// the hand drops to 6, and the library stays at 3, so no card is drawn on this first turn.
		ForestDeck(10);
		GoTo("BattleButton");
		Assert.Equal("P0 - PHASE: draw", Text("Canvas/PhaseText"));
		Do("click Canvas/NextStepButton", "frames 2", "click Canvas/NextStepButton", "frames 2");
		Assert.Equal("P0 - PHASE: main_first", Text("Canvas/PhaseText"));
		Assert.Equal("1", Text("Canvas/BattlefieldCount"));
		Assert.Equal("6", Text("Canvas/HandCount"));
		Assert.Equal("3", Text("Canvas/LibraryCount"));
		Assert.StartsWith("G 1 ", Text("Canvas/ManaCount"));
		// A second land in the same turn is refused, so the hand stays at 6.
		Do("click Canvas/Hand/Forest");
		Assert.Equal("6", Text("Canvas/HandCount"));

		// Each side keeps its own phase: the other side's first turn starts in its draw phase, as this one's did.
		foreach (string phase in new[] { "P0 - PHASE: combat_begin", "P1 - PHASE: draw", "P1 - PHASE: main_first", "P1 - PHASE: combat_begin",
			"P0 - PHASE: end_step", "P0 - PHASE: untap", "P0 - PHASE: draw", "P0 - PHASE: main_first" }) {
			Do("click Canvas/NextPhaseButton");
			Assert.Equal(phase, Text("Canvas/PhaseText"));
		}
		// The next turn's draw takes the hand from 6 to 7 and the library from 3 to 2.
		Assert.Equal("7", Text("Canvas/HandCount"));
		Assert.Equal("2", Text("Canvas/LibraryCount"));
		Do("click Canvas/Hand/Forest");
		Assert.Equal("2", Text("Canvas/BattlefieldCount"));
		// Playing a land made the hand 6, and the draw button brings it back to 7 while the
		// library goes from 2 to 1.
		Do("click Canvas/DrawButton");
		Assert.Equal("7", Text("Canvas/HandCount"));
		Assert.Equal("1", Text("Canvas/LibraryCount"));

		Do("click Canvas/FastForwardButton", "frames 30", "click Canvas/StopButton", "frames 30");
		Assert.Contains("Loop End", Text("Canvas/Log/LogText"));
		Assert.Equal("20", Text("Canvas/LifeCount"));
	}

	[Fact]
	public void Battle_PlayLandOnceATurnAndCastWhatTheManaAllows()
	{
		ForestDeck(1);
		// The search is cleared before the second card is searched. The deck ends up as 1 Forest
		// and 6 Narnam Renegades, 7 cards in all.
		Do("click " + Search + "ClearTextButton", "type " + Search + "SearchInput narnam", "click " + Search + "CardList/Cards/Narnam Renegade/AddButton");
		for (int i = 1; i < 6; i++)
			Do("click " + Deck + "Narnam Renegade/AddButton");
		GoTo("BattleButton");
		Do("click Canvas/NextStepButton", "frames 2");
		Assert.Equal("P0 - PHASE: main_first", Text("Canvas/PhaseText"));
		Assert.Equal("7", Text("Canvas/HandCount"));
		// The second click is refused because only one land may be played each turn.
		Do("click Canvas/PlayLandButton", "click Canvas/PlayLandButton");
		Assert.Equal("1", Text("Canvas/BattlefieldCount"));
		Assert.Equal("6", Text("Canvas/HandCount"));
		// The single Forest's mana is enough to cast one Renegade, so the battlefield grows to 2
		// and the hand drops to 5.
		Do("click Canvas/CastCardButton");
		Assert.Equal("2", Text("Canvas/BattlefieldCount"));
		Assert.Equal("5", Text("Canvas/HandCount"));
	}

	[Fact]
	public void Stats_SavesAPastedListAsTheCurrentDeck_PlaysGamesAndTunesIt()
	{
		Do("load GamePlay");
		string id = Data.currentDeckId;
		GoTo("StatsButton");
		Find<InputField>("Canvas/DecklistInput").text = "14 Forest\n8 Narnam Renegade\n8 Longtusk Cub\nSB: 6 Forest\n10 Servant of the Conduit";
		Do("click Canvas/SaveDecklistButton", "frames 3");
		// Worked numbers: 14 + 8 + 8 make 30 main cards. The SB: line and the line after it make
		// up the sideboard, 6 + 10 = 16.
		Assert.Equal(30, CurrentDeck.totalMainDeckCardCount());
		Assert.Equal(16, CurrentDeck.getSideboardTotalCount());
		Assert.Equal(id, CurrentDeck.deckId);

		Do("click Canvas/StartButton", "frames 15");
		// The creature deck's attacks end its games before the loop's turn cap (26).
		Assert.InRange(int.Parse(Regex.Match(Text("Canvas/StatsText"), "^Games: 10\n.*\nAvg. Turns per Game: ([0-9]+)$").Groups[1].Value), 1, 25);

		// The labels below show how each slider value is displayed: think seconds, aggro turns and
		// colour greed.
		Do("slide Canvas/ThinkSlider 1", "slide Canvas/GameTurnsSlider 3", "slide Canvas/ColorGreedSlider 1", "pick Canvas/DeckSizeDropdown 1");
		Assert.Equal("Think 1 secs", Text("Canvas/ThinkText"));
		Assert.Equal("Aggro 3", Text("Canvas/GameTurnsText"));
		Assert.Equal("Greedy Colors 1", Text("Canvas/ColorGreedText"));
		Do("click Canvas/ManaTuneButton");
		// The loop waits while the loading bar is active, up to 300 batches of 5 frames.
		for (int i = 0; i < 300 && Program.Find("Canvas").transform.Find("LoadingBar").gameObject.activeSelf; i++)
			Do("frames 5");
		string stats = Text("Canvas/StatsText");
		Assert.Contains("score = ", stats);
		Assert.Contains("Forest", stats);
		Assert.Contains("END ", stats);
		Assert.Equal(40, CurrentDeck.totalMainDeckCardCount());
		Assert.Equal("Pass 9", CurrentDeck.deckName);
		// The tuned deck's new name has to be present in the saved gameData preference as well as
		// in memory.
		Assert.Contains("\"deckName\":\"Pass 9\"", PlayerPrefs.GetString("gameData"));
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void GameData_ASecondRunSeesTheSavedDecksAndCountsTheLaunch()
	{
		// On a fresh start the launch count is 1, and the gameData preference already exists.
		Assert.Equal(1, Data.getLaunchCount());
		Assert.True(PlayerPrefs.HasKey("gameData"));
		ForestDeck(3);
		GoTo("BattleButton");
		Do("click Canvas/BackButton", "frames 3", "click Canvas/MenuButton", "click " + Menu + "RenameButton", "type Canvas/DeckNameInput Kept");

		// After Start the count goes up to 2. Single requires that exactly one saved deck is read
		// back.
		Start();
		Assert.Equal(2, Data.getLaunchCount());
		global::Deck kept = Data.deckList.Values.Single();
		Assert.Equal("Kept", kept.deckName);
		Assert.Equal(3, kept.landCardList["Forest"].cardCount);
	}

	[Fact]
	public void GamePlayShowsTheCopyCountOfAFreshlyAddedDeckCard()
	{
		Do("load GamePlay", "type " + Search + "SearchInput forest", "click " + Search + "CardList/Cards/Forest/AddButton");
		Assert.Equal("1", Text(Deck + "Forest/CountText"));
	}
}
