/*
 * Tests the Home scene's deck list, colour filters and the buttons that move to other scenes, and
 * checks that DeckBox stores decks in the PlayerPrefs "DeckBox" string and reads them back after
 * Start. SaveDecks writes two decks and reloads Home, so the listing tests run against known data.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HomeTests : App
{
	const string Decks = "Canvas/DeckContainerPanel/DeckList/";

	void SaveDecks()
	{
		// Burn has 3 Lightning Strike and 2 Mountain in the main deck and 1 Opt after the blank
		// line, 6 cards in all. Ramp has 5.
		Singleton<DeckBox>.Instance.SaveDeck("Burn", "3 Lightning Strike\n2 Mountain\n\n1 Opt\n");
		Singleton<DeckBox>.Instance.SaveDeck("Ramp", "4 Forest\n1 Rogue Refiner\n");
		Do("load Home");
	}

	[Fact]
	public void SavedDecksAreListedWithCountAndColoursAfterARestart()
	{
		SaveDecks();
		Start();
		string shown = Show();
		Assert.Contains("(Deck)Burn", shown);
		// The count shown on Home includes the sideboard, so Burn shows 6 and not 5.
		Assert.Equal("Cards: 6", Find<Text>(Decks + "(Deck)Burn/CountText").text);
		Assert.Equal("Cards: 5", Find<Text>(Decks + "(Deck)Ramp/CountText").text);
		// Burn's colours are "RU" (sideboard included), Ramp's "GU".
		Assert.Equal(Color.red, Find<Image>(Decks + "(Deck)Burn/ColorPanel/Color0").color);
		Assert.Equal(Color.blue, Find<Image>(Decks + "(Deck)Burn/ColorPanel/Color1").color);
		Assert.Equal(Color.green, Find<Image>(Decks + "(Deck)Ramp/ColorPanel/Color0").color);
	}

	[Fact]
	public void ColourTogglesFilterTheDeckList()
	{
		SaveDecks();
		Do("click Canvas/ColorFilters/R");
		// With only R selected, Ramp (green and blue) is hidden. Adding U brings it back, so a
		// deck is listed when it has at least one selected colour.
		Assert.DoesNotContain("(Deck)Ramp", Show());
		Do("click Canvas/ColorFilters/U");
		Assert.Contains("(Deck)Ramp", Show());
		// Turning R and U off and W on leaves neither deck listed, since neither has white.
		Do("click Canvas/ColorFilters/R", "click Canvas/ColorFilters/U", "click Canvas/ColorFilters/W");
		string shown = Show();
		Assert.DoesNotContain("(Deck)Burn", shown);
		Assert.DoesNotContain("(Deck)Ramp", shown);
	}

	[Fact]
	public void NewDeckOpensTheDeckBuilderOnAnEmptySavedDeck()
	{
		Do("click Canvas/NewDeckButton", "frames 2");
		Assert.Equal("DeckBuilder", SceneManager.GetActiveScene().name);
		string id = Find<InputField>("Canvas/DeckPanel/DeckNameInput").text;
		Assert.True(Singleton<DeckBox>.Instance.HasDeck(id));
		Assert.DoesNotContain("MenuContainerPanel", Show());
	}

	[Fact]
	public void ImportOpensTheDeckBuilderOnTheImportPanel()
	{
		Do("click Canvas/ImportDeckButton", "frames 2");
		Assert.True(Program.Find("Canvas/MenuContainerPanel/ImportPanel").activeInHierarchy);
		// The flag is cleared once the deck builder has opened the import panel.
		Assert.False(DeckBuilderController.ImportOnStart);
	}

	[Fact]
	public void ViewDetailsOpensThatDeckInTheDeckBuilder()
	{
		SaveDecks();
		Do("click " + Decks + "(Deck)Burn/ViewDetails", "frames 2");
		Assert.Equal("Burn", Find<InputField>("Canvas/DeckPanel/DeckNameInput").text);
		// "5 / 6" means 5 main cards out of 6 in total, and the sideboard group counts the 1 Opt.
		Assert.Equal("5 / 6", Find<Text>("Canvas/DeckPanel/DeckCardCountText").text);
		Assert.Equal("3", Find<Text>("Canvas/DeckPanel/DeckScroll/DeckContainer/INSTANT/CountText").text);
		Assert.Equal("1", Find<Text>("Canvas/DeckPanel/DeckScroll/DeckContainer/SIDEBOARD/CountText").text);
	}

	[Fact]
	public void TestSceneButtonSwitchesToTheTestScene()
	{
		Do("click Canvas/TestSceneButton", "frames 2");
		Assert.Equal("TestScene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void DeckBoxStoresTaggedNameAndListAndReadsItBack()
	{
		Singleton<DeckBox>.Instance.SaveDeck("A", "2 Opt\n");
		Singleton<DeckBox>.Instance.SaveDeck("B", "1 Forest\n\n1 Negate\n");
		Singleton<DeckBox>.Instance.SaveDeck("Bad", "2 Nonexistent Card\n");
		// The deck containing an unknown card is not stored. Each stored list gains one extra
		// newline inside its List tag.
		Assert.Equal("<Name>A</Name>\n<List>2 Opt\n\n</List><Name>B</Name>\n<List>1 Forest\n\n1 Negate\n\n</List>", PlayerPrefs.GetString("DeckBox"));
		Start();
		Assert.Equal(new[] { "A", "B" }, Singleton<DeckBox>.Instance.getDeckNames());
		// The stored list gains the closing newline.
		Assert.Equal("1 Forest\n\n1 Negate\n\n", Singleton<DeckBox>.Instance.getDeck("B"));
	}

	[Fact]
	public void EveryStoredDeckIsReadBackAfterARestart()
	{
		string[] names = { "D1", "D2", "D3", "D4", "D5", "D6", "D7", "D8", "D9" };
		foreach (string name in names)
			Singleton<DeckBox>.Instance.SaveDeck(name, "2 Opt\n");
		Start();
		// All nine decks come back in the order they were saved.
		Assert.Equal(names, Singleton<DeckBox>.Instance.getDeckNames());
	}

	[Fact]
	public void RenamingAStoredDeckWithACardNoLongerInTheCatalogueKeepsIt()
	{
		PlayerPrefs.SetString("DeckBox", "<Name>Old</Name>\n<List>2 Opt\n1 Retired Card\n</List>");
		Start();
		// RenameDeck returns the new name, and the list keeps the card that the library no longer
		// has.
		Assert.Equal("New", Singleton<DeckBox>.Instance.RenameDeck("Old", "New"));
		Assert.Equal(new[] { "New" }, Singleton<DeckBox>.Instance.getDeckNames());
		Assert.Equal("2 Opt\n1 Retired Card\n", Singleton<DeckBox>.Instance.getDeck("New"));
	}
}
