/*
 * Loads the example's scenes and works the test scene's developer buttons, dropdowns and keys
 * through App's Do commands. It then checks the card layout, the log widget, PlayerPrefs, the
 * screen size and deck import. Some tests call the deck reader and the generator singletons
 * directly, and one runs the example as a separate dotnet process fed commands on standard input.
 * AsDebugBuild restarts the app as a debug build and captures StandIn.Log. Tests that change the
 * screen reset it in finally, so later tests see 1080 by 1920 again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The test scene's developer jobs, the card layout, the input keys, orientation and opening a deck file.</summary>
public class TestSceneTests : App
{
	/// <summary>
	/// The manager is looked up on every access, because loading a scene replaces it.
	/// </summary>
	static CardLayoutManager Layout
	{
		get { return UnityEngine.Object.FindObjectOfType<CardLayoutManager>(); }
	}

	static List<mtg2.Card> LaidOut()
	{
		// Returns the card data behind each laid-out panel, in cardPanels order.
		return Layout.cardPanels.Select(p => p.GetComponent<CompactCardPanel>().cardData).ToList();
	}

	string LogText()
	{
		return Find<Text>("Canvas/LogPanel/LogText").text;
	}

	/// <summary>Runs the action as a debug build (its InputManager and logs), writing Debug.Log to a string.</summary>
	string AsDebugBuild(Action action)
	{
		// IsDebugBuild is set before Start, so startup already sees a debug build. Log is swapped
		// after Start, so startup output is left out of the result. Both are reset in finally even
		// if the action throws.
		StringWriter log = new StringWriter();
		StandIn.IsDebugBuild = true;
		try {
			Start();
			StandIn.Log = log;
			action();
		} finally {
			StandIn.IsDebugBuild = false;
			StandIn.Log = Console.Error;
		}
		return log.ToString();
	}

	[Fact]
	public void SceneDropdownLoadsPickedScene()
	{
		Do("click Canvas/TestSceneButton");
		// Index 1 of the scene dropdown is TestScene, and picking index 3 loads CardLayout.
		Assert.Equal("TestScene", Find<Dropdown>("Canvas/SelectPanel/SceneDropdown").options[1].text);
		Assert.Contains("scene CardLayout", Do("pick Canvas/SelectPanel/SceneDropdown 3", "show"));
	}

	[Fact]
	public void RanksDropdownLoadsPickedFile()
	{
		// A ranks file with its header line, then a rank and a name. Its dropdown index is looked
		// up by name rather than assumed.
		File.WriteAllText(Path.Combine(data, "Other.txt"), "#MtgXrayRanksFile\n80 Lightning Strike\n");
		Do("load TestScene");
		int other = Find<Dropdown>("Canvas/SelectPanel/RankDropdown").options.FindIndex(o => o.text == "Other.txt");
		Do("pick Canvas/SelectPanel/RankDropdown " + other);
		Assert.Equal(80, Singleton<CardLibrary>.Instance.getCardbyName("Lightning Strike", true).rank);
	}

	[Fact]
	public void LaunchArgumentsShowTheFileHandedToTheApp()
	{
		// The example receives the file as an argument and the data folder through --data.
		string file = Path.Combine(data, "handed.log");
		File.WriteAllText(file, "4 Lightning Strike\n");
		ProcessStartInfo start = new ProcessStartInfo("dotnet") {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
		};
		foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "JalreNorExample.dll"), file, "--data", data })
			start.ArgumentList.Add(arg);
		using (Process example = Process.Start(start)) {
			// Standard error is drained asynchronously, so a full error pipe cannot stall the
			// child while standard output is read to the end.
			example.StandardError.ReadToEndAsync();
			// The commands end with quit and the input is closed, so the process exits and
			// ReadToEnd returns.
			example.StandardInput.Write("load TestScene\nframes\nclick Canvas/Buttons/LaunchArgumentsButton\nshow\nquit\n");
			example.StandardInput.Close();
			string output = example.StandardOutput.ReadToEnd();
			example.WaitForExit();
			// The output prints newlines escaped as backslash n: the path, then an escaped
			// newline, then the file's contents.
			Assert.Contains(" " + file + "\\n", output);
			Assert.Contains("\\n4 Lightning Strike", output);
		}
	}

	[Fact]
	public void LogButtonsWriteAndClearTheWidget()
	{
		Do("load TestScene", "click Canvas/Buttons/TestSomethingButton");
		// TestSomething writes the data folder's path into the log widget, and Clear replaces it
		// with Cleared.
		Assert.Contains(data, LogText());
		Do("click Canvas/Buttons/ClearLogButton");
		Assert.Equal("Cleared.", LogText());
	}

	[Fact]
	public void EffectAndTimeTestsLogTheirResults()
	{
		string log = AsDebugBuild(() => Do("load TestScene", "click Canvas/Buttons/EffectTestButton", "click Canvas/Buttons/TimeTestButton"));
		Assert.Contains("EFFECT: Pay Mana: 1G", log);
		Assert.Contains("EFFECT: Change Zone: hand >  battlefield", log);
		Assert.Contains("randomTime: ", log);
	}

	[Fact]
	public void ThinkSettingsShownInOverlayOverDeckBuilder()
	{
		AsDebugBuild(() => {
			// In a debug build, F7 opens the overlay as a second canvas, which is addressed as
			// Canvas#1.
			Do("click Canvas/NewDeckButton", "key F7", "frames");
			Assert.Contains("scene DeckBuilder", Show());
			// The widget shows the settings until its next Update puts the log back.
			Program.Click(Program.Find("Canvas#1/Buttons/ThinkSettingsButton"));
			Assert.Contains("deckSize: 40\n", Find<Text>("Canvas#1/LogPanel/LogText").text);
		});
	}

	[Fact]
	public void DeckListFiltersCardsIntoLayout()
	{
		Do("load TestScene", "click Canvas/Buttons/DeckListButton");
		List<mtg2.Card> cards = LaidOut();
		Assert.NotEmpty(cards);
		// Every laid-out card is a creature of mana value 0 to 3 with R or G in its coloured cost.
		Assert.All(cards, c => {
			Assert.Equal("creature", c.type);
			Assert.InRange(c.cost.CMC(), 0, 3);
			Assert.Matches("[RG]", c.cost.ColoredManaToString());
		});
		// The columns together hold one child per laid-out card.
		Assert.Equal(cards.Count, Layout.Columns.Sum(c => c.transform.childCount));
	}

	[Fact]
	public void GeneratedDecksAreLaidOut()
	{
		Do("load TestScene", "click Canvas/Buttons/RandomDeckButton");
		Assert.NotEmpty(LaidOut());
		Do("click Canvas/Buttons/FlatDeckButton");
		// The flat deck holds exactly 16 lands.
		Assert.Equal(16, LaidOut().Count(c => c.isLand));
		Do("click Canvas/Buttons/TestValuesDeckButton");
		Assert.NotEmpty(LaidOut());
		// The test-values deck has no W, U or B in any coloured cost.
		Assert.All(LaidOut(), c => Assert.DoesNotMatch("[WUB]", c.cost.ColoredManaToString()));
	}

	[Fact]
	public void GeneratorSkipsCostsWithNoCards()
	{
		// No white (or colourless) non-creature costs 5 or more in the catalogue.
		List<mtg2.Card> deck = Singleton<DeckGenerator>.Instance.ProcedurallyGeneratedDeck(2, new[] { 0, 0, 0, 0, 0, 1 },
			new[] { Constants.Card.Color.W }, new[] { 0, 0, 0, 0, 0, 2 });
		Assert.Equal(3, deck.Count);
	}

	[Fact]
	public void ResolutionFromInputFields()
	{
		try {
			Do("load TestScene", "type Canvas/ResolutionPanel/Width 800", "type Canvas/ResolutionPanel/Height 600",
				"click Canvas/ResolutionPanel/SetResolutionButton");
			Assert.Equal(800, Screen.width);
			Assert.Equal(600, Screen.height);
		} finally {
			// Restores the default 1080 by 1920 at 480 whether or not the asserts passed.
			StandIn.SetScreen(1080, 1920, 480);
		}
	}

	[Fact]
	public void ClearPrefsDeletesEveryKey()
	{
		// A key set before the button must be gone after it.
		PlayerPrefs.SetInt("rating_event_count", 2);
		Do("load TestScene", "click Canvas/Buttons/ClearPrefsButton");
		Assert.False(PlayerPrefs.HasKey("rating_event_count"));
	}

	[Fact]
	public void CardLayoutRowsGrowOnHover()
	{
		Do("load TestScene", "pick Canvas/SelectPanel/SceneDropdown 3", "click Canvas/LayoutButton");
		// 32 main-deck cards; the two after the blank line are sideboard, which the layout drops.
		Assert.Equal(32, Layout.cardPanels.Count);
		// The third column holds 8 of the 32 cards.
		Assert.Equal(8, Layout.Columns[2].transform.childCount);
		const string bolt = "Canvas/CardLayoutPanel/Column#2/Lightning Strike(CompactCardPanel)";
		// Rows are 10 high; hovering one raises it to 30, and hovering another card returns it to
		// 10.
		Assert.Equal(10, Find<LayoutElement>(bolt).preferredHeight);
		Assert.Contains("height 30", Do("hover " + bolt));
		Do("hover Canvas/CardLayoutPanel/Column#1/Fanatical Firebrand(CompactCardPanel)");
		Assert.Equal(10, Find<LayoutElement>(bolt).preferredHeight);
	}

	[Fact]
	public void ScenesRunFramesWithoutErrors()
	{
		Do("load TestScene", "frames 5", "load CardLayout", "click Canvas/LayoutButton", "frames 40");
		Assert.NotNull(Program.Find("Canvas/FGParticleLayer"));
		// Nothing was logged as an error across both scenes and their frames.
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void DebugKeysLoadTestSceneAndOverlay()
	{
		// Without a debug build, F5 does nothing and Home stays.
		Do("key F5", "frames");
		Assert.Contains("scene Home", Show());
		AsDebugBuild(() => {
			Do("key F7", "frames");
			Assert.Contains("scene Home", Show());
			Do("click Canvas#1/Buttons/CloseButton");
			// Close destroys the overlay canvas, and Find throws ArgumentException for a path that
			// no longer exists.
			Assert.Throws<ArgumentException>(() => Program.Find("Canvas#1"));
			Do("key F7");
			// F7 brings the overlay back; Find would throw if it had not.
			Program.Find("Canvas#1/Buttons");
			Do("key F5", "frames");
			Assert.Contains("scene TestScene", Show());
		});
	}

	[Fact]
	public void ScreenChangeReachesHomeAndDeckBuilder()
	{
		// A value that each listener's layout pass overwrites.
		RectTransform list = Find<RectTransform>("Canvas/DeckContainerPanel/DeckList");
		// 0.7 is a value that no layout pass writes. Frames with no screen change keep it, and a
		// change of screen makes Home's listener set it to 0.
		list.anchorMax = new Vector2(0.7f, 1);
		try {
			Do("frames");
			Assert.Equal(0.7f, list.anchorMax.x);
			StandIn.SetScreen(1920, 1080, 480);
			Do("frames");
			Assert.Equal(0, list.anchorMax.x);
			Do("click Canvas/NewDeckButton");
			RectTransform menu = UnityEngine.Object.FindObjectOfType<DeckBuilderController>().menuContainerPanel.transform.Find("MenuPanel").GetComponent<RectTransform>();
			menu.anchorMax = new Vector2(0.7f, 1);
			// Back to portrait: DeckBuilder's listener sets the menu's anchorMax.x to 0.48.
			StandIn.SetScreen(1080, 1920, 480);
			Do("frames");
			Assert.Equal(0.48f, menu.anchorMax.x);
		} finally {
			StandIn.SetScreen(1080, 1920, 480);
		}
	}

	[Fact]
	public void OpeningDeckFileImportsItInDeckBuilder()
	{
		string deck = Path.Combine(data, "Burn.txt");
		File.WriteAllText(deck, "4 Lightning Strike\n2 Glorybringer\n");
		// A .txt path opens DeckBuilder and imports the file under its name without the extension;
		// 4 + 2 gives 6 cards in the single deck.
		Start(deck);
		string shown = Show();
		Assert.Contains("scene DeckBuilder", shown);
		Assert.Contains("DeckNameInput [input \"Burn\"]", shown);
		DeckBox box = Singleton<DeckBox>.Instance;
		Assert.Equal(6, box.getCardCount(box.getDeck(box.getDeckNames().Single())));
	}

	[Fact]
	public void OpeningOtherFileTypeIsRefused()
	{
		string file = Path.Combine(data, "Burn.csv");
		File.WriteAllText(file, "4 Lightning Strike\n");
		// A .csv file is refused: Home stays, ImportPath is null, and the reader still records
		// that it checked the arguments.
		Start(file);
		Assert.Contains("scene Home", Show());
		Assert.Null(DeckBuilderController.ImportPath);
		Assert.True(Singleton<XrayFileReader>.Instance.CheckedLaunchArguments);
	}

	[Fact]
	public void DeckListParsing()
	{
		string message;
		// A tab separator and \r\n are accepted. The line with no space and the unknown card are
		// both listed in the message, one per line, and the blank line starts the sideboard.
		Dictionary<string, List<mtg2.Card>> list = Singleton<XrayFileReader>.Instance.ParseDeckList(
			"4\tLightning Strike\r\n2Glorybringer\n1 No Such Card\n\n2 Magma Spray\n", out message);
		Assert.Equal(4, list["Deck"].Count);
		Assert.Equal(2, list["SideBoard"].Count);
		Assert.Equal("These cards could not be imported" + Environment.NewLine + "2Glorybringer" + Environment.NewLine
			+ "1 No Such Card" + Environment.NewLine, message);
	}

	[Fact]
	public void DeckListSplitsIntoMainAndSideboardLines()
	{
		// The first blank line splits the text, and each half keeps its trailing newline.
		string[] split = Singleton<XrayFileReader>.Instance.SplitMainAndSidBoard("4 Lightning Strike\n2 Glorybringer\n\n2 Magma Spray\n2 Negate\n");
		Assert.Equal("4 Lightning Strike\n2 Glorybringer\n", split[0]);
		Assert.Equal("2 Magma Spray\n2 Negate\n", split[1]);
	}

	[Fact]
	public void CardLayoutStacksCardsBeyondItsColumnsIntoTheLastColumn()
	{
		Do("load CardLayout");
		// 32 main-deck cards in stack mode, where two columns of ten hold only 20.
		Layout.currentStackMode = CardLayoutManager.StackMode.stack;
		Layout.overflow = CardLayoutManager.Overflow.Curve;
		Layout.NumberOfColumns = 2;
		Do("click Canvas/LayoutButton");
		Assert.Equal(new[] { 10, 22 }, Layout.Columns.Select(c => c.transform.childCount));
	}
}
