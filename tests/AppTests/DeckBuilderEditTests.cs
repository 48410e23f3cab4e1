/*
 * Tests card searching, filtering, paging, deck and sideboard edits, renaming, deleting, the
 * import menu and the search panel animations in the deck builder, by sending UI commands through
 * Do and reading labels and the saved DeckBox back. The constructor opens a new deck before every
 * test, and Add and Shown are the shared steps that later tests build on. Paths to the card list,
 * deck panel, menu and import panel are kept as constants and joined with child names. The last
 * test calls the card library's colour filter directly rather than going through the UI.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Deck editing in the deck builder, opened on a new deck from Home.</summary>
public class DeckBuilderEditTests : App
{
	/// <summary>
	/// Shown and Add join this path with "/" and a card name, because each tile in the list is
	/// named after its card.
	/// </summary>
	const string List = "Canvas/CardListScroll/CardListContainer";
	const string Deck = "Canvas/DeckPanel/DeckScroll/DeckContainer/";
	const string Menu = "Canvas/MenuContainerPanel/MenuPanel/";
	const string Import = "Canvas/MenuContainerPanel/ImportPanel/";
	const string Field = Import + "textLayoutPanel/ImportTextField";
	const string Search = "Canvas/FilterPanel/TextSearchPanel/TextSearchInput";

	/// <summary>
	/// xUnit builds a new instance for every Fact, so every test starts from this click on Home's
	/// NewDeckButton.
	/// </summary>
	public DeckBuilderEditTests()
	{
		Do("click Canvas/NewDeckButton", "frames 2");
	}

	/// <summary>
	/// Only tiles that are active count, so inactive children of the list container are left out of
	/// the result.
	/// </summary>
	List<Card> Shown()
	{
		return Program.Find(List).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf)
			.Select(t => t.GetComponent<CardPrefabController>().Card).ToList();
	}

	/// <summary>Searches a card by its name and adds copies of it through its tile.</summary>
	void Add(string name, int copies)
	{
		// Each card is searched from an empty search box.
		if (Find<InputField>(Search).text != "")
			Do("click Canvas/FilterPanel/TextSearchPanel/ClearTextButton");
		// The tile path uses the name as typed, so the name has to match the card's tile name
		// exactly. With zero copies this only runs the search.
		Do("type " + Search + " " + name);
		for (int i = 0; i < copies; i++)
			Do("click " + List + "/" + name + "/AddButton");
	}

	[Fact]
	public void FiltersNarrowTheSearchAndClearingRestoresIt()
	{
		// This is the unfiltered count, taken before any filter is turned on, so the end of the
		// test can compare against it.
		int all = int.Parse(Text("Canvas/CardListHeaderPanel/CardCountText"));
		Do("click Canvas/FilterPanel/ColorFilters/R", "click Canvas/FilterPanel/NumberFilters/3");
		Assert.NotEmpty(Shown());
		Assert.All(Shown(), c => Assert.True(c.manaColored.Contains("R") && c.convertedManaCost() == 3));
		// The filter buttons act as toggles. The second clicks on R and 3 turn them off again, and
		// then cost 5 selects every card costing five or more.
		Do("click Canvas/FilterPanel/ColorFilters/R", "click Canvas/FilterPanel/NumberFilters/3", "click Canvas/FilterPanel/NumberFilters/5");
		Assert.All(Shown(), c => Assert.True(c.convertedManaCost() >= 5));
		// The cost filter is turned off here, then the Creature type and a text search are
		// combined. Both of them have to hold for every card shown.
		Do("click Canvas/FilterPanel/NumberFilters/5", "click Canvas/FilterPanel/TypeFilters/Creature", "type " + Search + " pirate");
		Assert.NotEmpty(Shown());
		Assert.All(Shown(), c => Assert.True(c.type == "creature" && c.allCardText().Contains("pirate")));
		// Once every filter is off and the search is cleared, the count must return to the value
		// read at the start. The clear button also goes away.
		Do("click Canvas/FilterPanel/TypeFilters/Creature", "click Canvas/FilterPanel/TextSearchPanel/ClearTextButton");
		Assert.Equal(all.ToString(), Text("Canvas/CardListHeaderPanel/CardCountText"));
		Assert.DoesNotContain("ClearTextButton", Show());
	}

	[Fact]
	public void ANewSearchWordSearchesEveryCard()
	{
		// Opt has to be found even though a search for Forest came first. A new word is run
		// against the whole catalogue, not against the earlier results.
		Do("type " + Search + " Forest", "type " + Search + " Opt");
		Assert.Contains("Opt", Shown().Select(c => c.name));
	}

	[Fact]
	public void ScrollingToTheBottomLoadsTheNextPage()
	{
		// One page holds 20 tiles. Moving the scrollbar to 0 (the bottom) loads a second page,
		// which gives 40.
		Assert.Equal(20, Shown().Count);
		Do("slide Canvas/CardListScroll/Scrollbar 0");
		Assert.Equal(40, Shown().Count);
	}

	[Fact]
	public void TileButtonsAddAndRemoveCardsInDeckAndSideboard()
	{
		// Worked trace: 2 Forest and 1 Opt go into the main deck. Opt then moves to the sideboard
		// and one Forest is removed, which leaves 1 of 2 cards in the main deck.
		Add("Forest", 2);
		Add("Opt", 1);
		Do("click " + Deck + "Opt/AddToSideboardButton", "click " + Deck + "Forest/RemoveButton");
		// The label reads main count / total including sideboard: 1 Forest in the main deck plus 1
		// Opt in the sideboard gives "1 / 2".
		Assert.Equal("1 / 2", Text("Canvas/DeckPanel/DeckCardCountText"));
		Assert.Equal("1", Text(Deck + "LAND/CountText"));
		Assert.Equal("0", Text(Deck + "INSTANT/CountText"));
		Assert.Equal("1", Text(Deck + "SIDEBOARD/CountText"));
		Do("click " + Deck + "Opt/RemoveFromSideboardButton");
		// Moving Opt back to the main deck gives "2 / 2" (1 Forest plus 1 Opt), and the sideboard
		// is empty.
		Assert.Equal("2 / 2", Text("Canvas/DeckPanel/DeckCardCountText"));
		Assert.Equal("0", Text(Deck + "SIDEBOARD/CountText"));
	}

	[Fact]
	public void AllToSideboardMovesTheDeckToTheSideboardAndSavesIt()
	{
		Add("Forest", 2);
		// The menu has to be opened before any of its buttons can be clicked.
		Do("click Canvas/TopPanel/MenuButton", "click " + Menu + "AllToSideboardButton");
		Assert.Equal("0 / 2", Text("Canvas/DeckPanel/DeckCardCountText"));
		// The name field holds the deck's id in DeckBox, so it is used as the key when reading the
		// saved deck.
		string id = Find<InputField>("Canvas/DeckPanel/DeckNameInput").text;
		// The main list is empty, so the stored text starts with the blank separator, and both
		// Forests follow it as sideboard cards.
		Assert.Equal("\n2 Forest\n", Singleton<DeckBox>.Instance.getDeck(id));
	}

	[Fact]
	public void RenameMovesTheDeckAndAnEmptyNameBecomesUnnamedDeck()
	{
		// This is the id the new deck was given before renaming. Afterwards it must no longer
		// exist in DeckBox.
		string id = Find<InputField>("Canvas/DeckPanel/DeckNameInput").text;
		Do("type Canvas/DeckPanel/DeckNameInput Burn");
		Assert.True(Singleton<DeckBox>.Instance.HasDeck("Burn"));
		Assert.False(Singleton<DeckBox>.Instance.HasDeck(id));
		// Typing an empty name falls back to "Unnamed Deck", and the stored deck moves to that
		// name. It is then the only deck stored.
		Do("type Canvas/DeckPanel/DeckNameInput ");
		Assert.Equal("Unnamed Deck", Find<InputField>("Canvas/DeckPanel/DeckNameInput").text);
		Assert.Equal(new[] { "Unnamed Deck" }, Singleton<DeckBox>.Instance.getDeckNames());
	}

	[Fact]
	public void DeleteAsksAndDeletesOnlyOnYes()
	{
		string id = Find<InputField>("Canvas/DeckPanel/DeckNameInput").text;
		Do("click Canvas/TopPanel/MenuButton", "click " + Menu + "DeleteButton");
		Assert.Equal("Are you sure you want delete this deck?", Text("Canvas/TwoButtonDialogPreFab(Clone)/MessageText"));
		// SecondButton declines, so the deck is kept. The menu panel stays open, which is why
		// DeleteButton is clicked next without opening the menu again.
		Do("click Canvas/TwoButtonDialogPreFab(Clone)/SecondButton");
		Assert.True(Singleton<DeckBox>.Instance.HasDeck(id));
		// FirstButton confirms the delete. The test expects the deck to be gone and Home to be the
		// active scene two frames later.
		Do("click " + Menu + "DeleteButton", "click Canvas/TwoButtonDialogPreFab(Clone)/FirstButton", "frames 2");
		Assert.False(Singleton<DeckBox>.Instance.HasDeck(id));
		Assert.Equal("Home", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ImportAddOfAPastedListSplitsTheSideboardAndReportsUnknownCards()
	{
		// Worked numbers: 4 Forest plus 2 Opt make 6 main cards, and the SB: line adds 2 Negate
		// for a total of 8. The unknown card is rejected.
		UniClipboard.SetText("4 Forest\n2 Opt\nSB: 2 Negate\n1 Nonexistent Card");
		Do("click Canvas/TopPanel/MenuButton", "click " + Menu + "ImportDeckButton", "click " + Import + "ClearButton",
			"click " + Import + "PasteButton", "click " + Import + "ImportAddButton");
		// "6 / 8" confirms that Add kept the 6 main cards apart from the 2 sideboard cards.
		Assert.Equal("6 / 8", Text("Canvas/DeckPanel/DeckCardCountText"));
		Assert.Equal("2", Text(Deck + "SIDEBOARD/CountText"));
		Assert.Equal("These cards could not be imported", Text(Import + "textLayoutPanel/MessagePanel/MessageText"));
		// Only the line that could not be imported is left in the text field.
		Assert.Equal("1 Nonexistent Card\n", Find<InputField>(Field).text);
		// UpdateButton is expected to be disabled after this import has run.
		Assert.False(Find<Button>(Import + "UpdateButton").interactable);
	}

	[Fact]
	public void SaveReplacesTheDeckWithTheListAndCopyAndClearWork()
	{
		Add("Forest", 1);
		// Update replaces the whole deck with the typed list, so the Forest added earlier is
		// removed and 3 Opt remain.
		Do("click Canvas/TopPanel/MenuButton", "click " + Menu + "ImportDeckButton", "type " + Field + " 3 Opt", "click " + Import + "UpdateButton");
		Assert.Equal("3 / 3", Text("Canvas/DeckPanel/DeckCardCountText"));
		Assert.Equal("0", Text(Deck + "LAND/CountText"));
		// A successful Update also closes the menu, so it has to be opened again before the next
		// step.
		Assert.DoesNotContain("MenuContainerPanel", Show());
		Do("click Canvas/TopPanel/MenuButton", "click " + Menu + "ImportDeckButton", "click " + Import + "CopyButton");
		// Copy puts the current deck list on the clipboard, in the same "count name" form that the
		// import reads.
		Assert.Equal("3 Opt", UniClipboard.GetText());
		Do("click " + Import + "ClearButton");
		Assert.Equal("", Find<InputField>(Field).text);
	}

	[Fact]
	public void RandomDeckFillsTheImportListWithFiveOfEachCard()
	{
		Do("click Canvas/TopPanel/MenuButton", "click " + Menu + "RandomDeckButton");
		// Blank lines are dropped before each remaining line is checked for the "5 " count prefix.
		string[] lines = Find<InputField>(Field).text.Split('\n').Where(l => l.Trim().Length > 0).ToArray();
		Assert.NotEmpty(lines);
		Assert.All(lines, l => Assert.StartsWith("5 ", l));
	}

	[Fact]
	public void ClosingTheMenuWithUnsavedImportTextAsks()
	{
		// With nothing typed, the close button shuts the menu at once and asks nothing.
		Do("click Canvas/TopPanel/MenuButton", "click " + Menu + "CloseMenuButton");
		Assert.DoesNotContain("MenuContainerPanel", Show());
		Do("click Canvas/TopPanel/MenuButton", "click " + Menu + "ImportDeckButton", "type " + Field + " 2 Opt", "click " + Menu + "CloseMenuButton");
		Assert.Equal("Looks like you might have Unsaved Changes.", Text("Canvas/TwoButtonDialogPreFab(Clone)/MessageText"));
		// SecondButton keeps the menu open with the unsaved text still in the field. FirstButton,
		// in the step after, closes the menu.
		Do("click Canvas/TwoButtonDialogPreFab(Clone)/SecondButton");
		Assert.Equal("2 Opt", Find<InputField>(Field).text);
		Do("click " + Menu + "CloseMenuButton", "click Canvas/TwoButtonDialogPreFab(Clone)/FirstButton");
		Assert.DoesNotContain("MenuContainerPanel", Show());
	}

	[Fact]
	public void CollapseExpandAndToggleMoveTheSearchPanel()
	{
		Do("click Canvas/CardListHeaderPanel/HeaderButtonsPanel/CollapseButton");
		// Show lists the canvas animator state, which is how the test can read Collapsed here and
		// DefaultOpen later.
		Assert.Contains("Canvas [animator Collapsed]", Show());
		// The collapsed panel's header shows the expand button only.
		Assert.Throws<System.ArgumentException>(() => Program.Find("Canvas/CardListHeaderPanel/HeaderButtonsPanel/CollapseButton"));
		Do("click Canvas/CardListHeaderPanel/HeaderButtonsPanel/ExpandButton");
		Assert.Contains("Canvas [animator DefaultOpen]", Show());
		// Opening the collection from the buttons panel also collapses the search panel.
		Do("click Canvas/ButtonsPanel/CollectionButton");
		Animator animator = Find<Animator>("Canvas");
		Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Collapsed"));
		// A saved deck opens with the search collapsed and the expand button shown.
		Do("load DeckBuilder");
		animator = Find<Animator>("Canvas");
		Assert.False(animator.GetCurrentAnimatorStateInfo(0).IsName("DefaultOpen"));
		Do("click Canvas/CardListHeaderPanel/HeaderButtonsPanel/ExpandButton");
		Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("DefaultOpen"));
	}

	[Fact]
	public void HomeSavesTheDeckAndNewDeckStartsAnother()
	{
		Add("Forest", 1);
		Do("type Canvas/DeckPanel/DeckNameInput First", "click Canvas/TopPanel/MenuButton", "click " + Menu + "NewDeckButton", "frames 2");
		Assert.NotEqual("First", Find<InputField>("Canvas/DeckPanel/DeckNameInput").text);
		Add("Opt", 2);
		Do("click Canvas/TopPanel/HomeButton", "frames 2");
		Assert.Equal("Cards: 1", Text("Canvas/DeckContainerPanel/DeckList/(Deck)First/CountText"));
		Assert.Equal(2, Singleton<DeckBox>.Instance.getDeckNames().Count);
	}

	[Fact]
	public void ColourFilterModes()
	{
		Constants.Card.Color[] rg = { Constants.Card.Color.R, Constants.Card.Color.G };
		// The library is asked directly for cards matching red or green in the given mode, and
		// only their names are compared.
		List<string> Names(FilterMode mode) => Singleton<CardLibrary>.Instance.GetCardsFilterColor(rg, mode).Select(c => c.name).ToList();
		// Regisaur Alpha is RG, Whirler Virtuoso UR, Glorybringer R, Opt U.
		Assert.Contains("Whirler Virtuoso", Names(FilterMode.AtleastOne));
		Assert.DoesNotContain("Opt", Names(FilterMode.AtleastOne));
		// In All mode a card needs both R and G, so only Regisaur Alpha qualifies. Only mode
		// allows red-only Glorybringer but rejects Whirler Virtuoso because of its blue.
		Assert.Equal(new[] { true, false, false }, new[] { "Regisaur Alpha", "Whirler Virtuoso", "Glorybringer" }.Select(Names(FilterMode.All).Contains));
		Assert.Equal(new[] { true, false, true }, new[] { "Regisaur Alpha", "Whirler Virtuoso", "Glorybringer" }.Select(Names(FilterMode.Only).Contains));
	}
}
