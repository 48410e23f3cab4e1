/*
 * Tests the deck builder's simulations, think settings and card info panel. Each test first
 * imports a list into a new deck, then runs frames until a simulation releases the buttons and
 * reads the saved deck or the HUD labels. Import, RunToEnd and SavedMain are the shared steps:
 * Import sets up the deck, RunToEnd waits for a simulation, and SavedMain parses the stored main
 * list into counts. Several tests call Start partway through to check that settings and card ranks
 * are read back after a restart. The last test runs the optimizer directly on a deck built from
 * the current mode's settings.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The deck builder's simulations (score, think, mana tune), its think settings and the card info
/// panel, on a deck imported through the import panel.
/// </summary>
public class DeckBuilderThinkTests : App
{
	/// <summary>
	/// The deck panel's container path. A card name or a type group such as LAND is appended to it.
	/// </summary>
	const string Deck = "Canvas/DeckPanel/DeckScroll/DeckContainer/";
	const string Buttons = "Canvas/ButtonsPanel/";
	const string Hud = "Canvas/HeadsUpDisplay/";
	const string Settings = "Canvas/SettingsPanel/SettingsPanel/";
	const string Info = "Canvas/InfoPanel/Frame/";
	// 23 mono-red spells; the sideboard has red cards and one blue one.
	const string Spells = "4 Brazen Buccaneers\n4 Fanatical Firebrand\n2 Captain Lannery Storm\n2 Glorybringer\n"
		+ "3 Walking Ballista\n2 Gilded Sentinel\n4 Lightning Strike\n2 Combustible Gearhulk\n";
	/// <summary>
	/// The sideboard part begins with a newline, so when it is joined to Spells a blank line
	/// separates the main list from the sideboard.
	/// </summary>
	const string Sideboard = "\n4 Magma Spray\n2 Manalith\n1 Opt\n";

	/// <summary>A new deck from Home, its list pasted into the import panel and saved.</summary>
	void Import(string list)
	{
		UniClipboard.SetText(list);
		const string import = "Canvas/MenuContainerPanel/ImportPanel/";
		// The panel is cleared before pasting and then saved with Update, so the new deck holds
		// exactly the clipboard list.
		Do("click Canvas/NewDeckButton", "frames 2", "click Canvas/TopPanel/MenuButton", "click Canvas/MenuContainerPanel/MenuPanel/ImportDeckButton",
			"click " + import + "ClearButton", "click " + import + "PasteButton", "click " + import + "UpdateButton");
	}

	bool Interactable(string button)
	{
		return Find<Button>(Buttons + button).interactable;
	}

	/// <summary>Runs frames until the simulation gives the buttons back.</summary>
	void RunToEnd()
	{
		// The score button is used as the signal that the simulation has finished. The loop runs
		// at most 300 single frames, and the assert fails if the button is still locked after
		// that.
		for (int i = 0; i < 300 && !Interactable("ScoreButton"); i++)
			Do("frames 1");
		Assert.True(Interactable("ScoreButton"));
	}

	/// <summary>The saved deck's main list as card name to count.</summary>
	static System.Collections.Generic.Dictionary<string, int> SavedMain()
	{
		// The deck name field's text is the id under which DeckBox stores the deck.
		string id = UnityEngine.Object.FindObjectOfType<DeckBuilderController>().deckNameText.text;
		// Carriage returns are removed first so that the main list can be split off at the first
		// blank line. Everything after that line is sideboard.
		string main = Singleton<DeckBox>.Instance.getDeck(id).Replace("\r", "").Split("\n\n")[0];
		// Each line has the form "count name", split at the first space. For example, "17
		// Mountain" maps Mountain to 17. ToDictionary throws if a name appears on two lines.
		return main.Split('\n').Where(l => l.Length > 0).ToDictionary(l => l.Substring(l.IndexOf(' ') + 1), l => int.Parse(l.Substring(0, l.IndexOf(' '))));
	}

	[Fact]
	public void ScorePlaysTheDeckAndShowsItsFigures()
	{
		// 17 Mountains plus the 23 spells make a 40-card deck.
		Import("17 Mountain\n" + Spells);
		// Short games: the score reads their length from the settings.
		Do("slide " + Settings + "GameTurns/Slider 4", "click " + Settings + "ApplyButton", "click " + Buttons + "ScoreButton", "frames 2");
		// The score line has to contain all four figures in this exact order and format.
		string score = Text("Canvas/ScorePanel/ScoreText");
		Assert.Matches(@"^Score: \d+ \(drops: \d+ / damage: \d+ / curve: \d+%\)$", score);
		// At least one drop has to be counted, so the score shows that the games really put cards
		// down.
		Assert.NotEqual("0", System.Text.RegularExpressions.Regex.Match(score, @"drops: (\d+)").Groups[1].Value);
		Assert.StartsWith("Color Screw % ", Text("Canvas/ScorePanel/ScoreText/ColorScrew"));
		Assert.StartsWith("Damage: ", Text("Canvas/ScorePanel/ScoreText/DamageToPlayer"));
		Do("click Canvas/ScorePanel/HideScoreButton");
		Assert.DoesNotContain("ScorePanel", Show());
	}

	[Fact]
	public void QuickThinkFillsTheDeckWithinItsColoursAndSavesIt()
	{
		Import(Spells + Sideboard);
		// A quick think locks the think buttons, but the collection button stays usable while it
		// runs.
		Do("click " + Buttons + "ThinkQuickButton");
		Assert.False(Interactable("ThinkButton"));
		Assert.True(Interactable("CollectionButton"));
		RunToEnd();
		Assert.DoesNotContain("HeadsUpDisplay", Show());
		// The 23 spells are filled up to a 40-card main deck. The sum from SavedMain confirms that
		// the stored copy matches the label.
		Assert.StartsWith("40 / ", Text("Canvas/DeckPanel/DeckCardCountText"));
		Assert.Equal(40, SavedMain().Values.Sum());
		Assert.True(SavedMain()["Mountain"] > 0);
		// The blue card stays out of a red deck and is back in the sideboard.
		Assert.False(SavedMain().ContainsKey("Opt"));
		Assert.Contains("1 Opt", Singleton<DeckBox>.Instance.getDeck(Find<InputField>("Canvas/DeckPanel/DeckNameInput").text));
	}

	[Fact]
	public void ThinkLocksTheButtonsAndShowsTheNotice()
	{
		Import(Spells + Sideboard);
		// After one frame the notice and the HUD are showing, and the settings button is locked
		// together with the think buttons.
		Do("click " + Buttons + "ThinkButton", "frames 1");
		// The first pass (of a two-hour think) would run in the next frame.
		Assert.Contains("This may take a minu", Text("Canvas/NoticePanel/Text"));
		Assert.True(Program.Find("Canvas/HeadsUpDisplay").activeInHierarchy);
		Assert.False(Interactable("ThinkButton"));
		Assert.False(Interactable("SettingsButton"));
		Assert.True(Interactable("CollectionButton"));
	}

	[Fact]
	public void LimitColorsThinksForTheTimeOfTheSettings()
	{
		Import(Spells + Sideboard);
		// The think time slider is moved to 0 and applied before the run. The three frames give
		// the run time to update the HUD.
		Do("slide " + Settings + "ThinkTime/Slider 0", "click " + Settings + "ApplyButton", "click " + Buttons + "ThinkLimitColorsButton", "frames 3");
		// A minute of think in passes of about four seconds; an early end may shorten the time.
		Assert.Matches(@"^Think \d+ \(seconds\) 0/15 ", Text(Hud + "SpeedText"));
		// The curve label starts with R alone, so limiting colours keeps only red in this deck.
		Assert.StartsWith("CURVE: R\n", Text(Hud + "manaTextWhiteBG/ManaCurveText"));
		Assert.DoesNotContain("NoticePanel", Show());
		Assert.StartsWith("40 / ", Text("Canvas/DeckPanel/DeckCardCountText"));
	}

	[Fact]
	public void ManaTuneFillsTheDeckWithLandsAndShowsTheirScore()
	{
		// Red and blue spells; the sideboard's spells are set aside while lands are tuned.
		Import(Spells + "2 Opt\n\n4 Magma Spray\n");
		// The mana tune starts in the same way as a think, with pass 0 of 15 shown in the HUD.
		Do("click " + Buttons + "ManaTuneButton", "frames 3");
		Assert.Matches(@"^Think \d+ \(seconds\) 0/15 ", Text(Hud + "SpeedText"));
		Assert.True(double.Parse(Text(Hud + "DeckScoreText").Substring("Drops: ".Length)) > 0);
		// Worked numbers: 23 red spells plus 2 Opt make 25 spells, so 15 lands fill the deck to
		// 40. Both Mountains and Islands are expected among them.
		Assert.Equal("15", Text(Deck + "LAND/CountText"));
		Assert.Equal("Mountain", Program.Find(Deck + "Mountain").name);
		Assert.Equal("Island", Program.Find(Deck + "Island").name);
		Assert.StartsWith("40 / ", Text("Canvas/DeckPanel/DeckCardCountText"));
	}

	[Fact]
	public void ManaSimpleFillsTheDeckWithBasicLandsAndSavesIt()
	{
		Import(Spells + Sideboard);
		// With 23 spells in the main deck, the simple fill adds 17 Mountains to reach the 40-card
		// size.
		Do("click " + Buttons + "ManaSimpleButton");
		Assert.Equal("17", Text(Deck + "LAND/CountText"));
		Assert.Equal(17, SavedMain()["Mountain"]);
		Assert.Equal(40, SavedMain().Values.Sum());
	}

	[Fact]
	public void SettingsAreSavedPerModeAndReadBackOnTheNextStart()
	{
		Import(Spells);
		// Dropdown entry 2 selects the mode that is checked below as Commander, with its own land
		// range (minimum 36, slider maximum 100).
		Do("pick " + Settings + "ModeDropdown 2");
		Assert.Equal("Min lands 36", Text(Settings + "Lands/MinLands/Label"));
		Assert.Equal(100, Find<Slider>(Settings + "Lands/MinLands/Slider").maxValue);
		// Slider changes take effect only through Apply. The toggle is clicked after Apply, and
		// the settings button then closes the panel.
		Do("slide " + Settings + "Lands/MinLands/Slider 38", "slide " + Settings + "GameTurns/Slider 10", "click " + Settings + "ApplyButton",
			"click " + Settings + "EndEarlyToggle", "click " + Buttons + "SettingsButton");
		Assert.DoesNotContain("SettingsPanel", Show());
		Assert.False(ThinkSettingsManager.EndThinkEarly);

		// Start restarts the app, so the values checked next have to come from what was saved and
		// not from memory.
		Start();
		Do("click Canvas/NewDeckButton", "frames 2");
		Assert.Equal(ThinkSettings.Mode.Commander, ThinkSettingsManager.CurrentSettings.modeName);
		Assert.Equal(38, ThinkSettingsManager.CurrentSettings.minLands);
		Assert.Equal(10, ThinkSettingsManager.CurrentSettings.gameTurns);
		Assert.Equal("Game turns 10", Text(Settings + "GameTurns/Label"));
		Assert.False(Find<Toggle>(Settings + "EndEarlyToggle").isOn);
		// The other modes keep their own settings.
		Do("pick " + Settings + "ModeDropdown 0");
		// Going back to mode 0 brings back that mode's own values: 16 minimum lands and a 40-card
		// deck.
		Assert.Equal(16, ThinkSettingsManager.CurrentSettings.minLands);
		Assert.Equal(40, ThinkSettingsManager.CurrentSettings.deckSize);
	}

	[Fact]
	public void PairedSlidersKeepMinBelowMaxAndDefaultsRestoreTheMode()
	{
		Import(Spells);
		// The sliders are paired. Raising the minimum to 20 pushes the maximum up to 20, and
		// lowering the maximum creatures to 5 pulls the minimum down to 5.
		Do("slide " + Settings + "Lands/MinLands/Slider 20");
		Assert.Equal(20, Find<Slider>(Settings + "Lands/MaxLands/Slider").value);
		Do("slide " + Settings + "Creatures/MaxCreatures/Slider 5");
		Assert.Equal(5, Find<Slider>(Settings + "Creatures/MinCreatures/Slider").value);
		// Think time value 6 is shown as Automatic. The land bounds set above are stored only once
		// Apply is clicked.
		Do("slide " + Settings + "ThinkTime/Slider 6", "click " + Settings + "ApplyButton");
		Assert.Equal("Think time (Automatic)", Text(Settings + "ThinkTime/Label"));
		Assert.Equal(20, ThinkSettingsManager.CurrentSettings.maxLands);
		Do("click " + Settings + "DefaultsButton");
		// Defaults restores the mode's values for min and max lands, min and max creatures, and
		// think seconds.
		Assert.Equal(new[] { 16, 18, 12, 23, 120 }, new[] { ThinkSettingsManager.CurrentSettings.minLands, ThinkSettingsManager.CurrentSettings.maxLands,
			ThinkSettingsManager.CurrentSettings.minCreatures, ThinkSettingsManager.CurrentSettings.maxCreatures, ThinkSettingsManager.CurrentSettings.ThinkTimeSeconds });
		Assert.Equal("Max lands 18", Text(Settings + "Lands/MaxLands/Label"));
	}

	int StarsShown()
	{
		// GetComponentsInChildren counts the active Images on the stars panel and on its children.
		return Program.Find("Canvas/InfoPanel/Frame/StarsContainer/StarsPanel").GetComponentsInChildren<Image>().Length;
	}

	[Fact]
	public void InfoShowsTheCardAndItsStarsRankTheCard()
	{
		Import(Spells);
		// The info panel is open after the import, so it is closed first. InfoButton then reopens
		// it on the chosen card.
		Do("click " + Info + "CloseButton");
		Assert.DoesNotContain("InfoPanel", Show());
		Do("click " + Deck + "Lightning Strike/InfoButton");
		Assert.Equal("Lightning Strike", Text(Info + "CardNameText"));
		Assert.Contains("damage", Text(Info + "DescriptionText"));
		Assert.Equal("Common", Text(Info + "RarityText"));
		// Lightning Strike starts at rank 50, which shows as 5 stars.
		Assert.Equal("50", Text(Info + "RankText"));
		Assert.Equal(5, StarsShown());
		// The test expects a slider value of 77 to store rank 80 and show 8 stars, and only this
		// changed rank to be written to the ranks file.
		Do("slide " + Info + "StarsSlider 77");
		Assert.Equal(8, StarsShown());
		Assert.Equal(80, Singleton<CardLibrary>.Instance.getCardbyName("Lightning Strike", true).rank);
		Assert.Equal("#MtgXrayRanksFile\n80 Lightning Strike\n", File.ReadAllText(Path.Combine(data, "CardRanks.txt")).Replace("\r", ""));
	}

	[Fact]
	public void ARankSurvivesASaveAndReload()
	{
		Import(Spells);
		Do("click " + Deck + "Glorybringer/InfoButton", "slide " + Info + "StarsSlider 30");
		// After the restart, rank 30 has to be read back from storage and show as 3 stars on a
		// fresh tile's info panel.
		Start();
		Assert.Equal(30, Singleton<CardLibrary>.Instance.getCardbyName("Glorybringer", true).rank);
		Do("click Canvas/NewDeckButton", "frames 2", "type Canvas/FilterPanel/TextSearchPanel/TextSearchInput Glorybringer",
			"click Canvas/CardListScroll/CardListContainer/Glorybringer/InfoButton");
		Assert.Equal("30", Text(Info + "RankText"));
		Assert.Equal(3, StarsShown());
	}

	[Fact]
	public void AThinkPassKeepsTheDeckSizeAndLandBoundsOfTheMode()
	{
		// The text after the blank line is sideboard: 20 Mountains, 4 Magma Spray, 2 Manalith and
		// 4 Walking Ballista.
		Import(Spells + "\n20 Mountain\n4 Magma Spray\n2 Manalith\n4 Walking Ballista\n");
		ThinkSettings mode = ThinkSettingsManager.CurrentSettings;
		mtg2.Deck deck = UnityEngine.Object.FindObjectOfType<DeckBuilderController>().currentDeck.translateUIDeck_To_mtgDeck();
		GameEngineMTG.ManaUseOptimizerState state = new GameEngineMTG.ManaUseOptimizerState();
		state.playsize = mode.deckSize;
		state.gameLen = mode.gameTurns;
		state.minLand = mode.minLands;
		state.maxLand = mode.maxLands;
		state.t = 1;
		// The 23 spells stay; the other 17 cards start as 17 Mountains and move with the sideboard.
		state.initGuidStuff(deck);
		// ToList copies the selection first, so that cards can be moved out of the sideboard
		// without changing the sequence being iterated.
		foreach (mtg2.Card land in deck.sideboard.Where(c => c.isLand).Take(17).ToList()) {
			deck.sideboard.Remove(land);
			deck.cards.Add(land);
		}
		// The state is set up once before the lands move and once after, in that order, and only
		// then is it passed to optimize.
		state.initFirstDpr(deck);
		deck = new mtg2.ManaUseOptimizer3().optimize(deck, state);
		Assert.True(state.num_games > 100);
		Assert.Equal(mode.deckSize, deck.cards.Count);
		// After optimizing, the deck has to keep the mode's exact size and a land count within its
		// minimum and maximum.
		Assert.InRange(deck.cards.Count(c => c.isLand), mode.minLands, mode.maxLands);
	}
}
