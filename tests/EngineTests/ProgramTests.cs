using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The console programs' jobs on the shipped data files, and the loading rules they rest on.</summary>
public class ProgramTests
{
	static readonly Dictionary<int, Card> catalogue;

	static ProgramTests()
	{
		EngineDir.Enter();
		GameStateManagerFactory.instance = new GameStateManagerGE();
		catalogue = Card.loadCardListFromFile(false);
	}

	[Fact]
	public void MeasureGPS_PlaysTestDeckGames()
	{
		Deck deck;
		mtg2.Deck xdeck;
		double gps = MainClass.measureGPS(out deck, out xdeck, catalogue, "test3_limited_evolvingwilds.txt", 2, 20);
		Assert.True(gps > 0);
		Assert.Equal(40, xdeck.cards.Count);
	}

	[Fact]
	public void Optimizer_HandsBackTheCachesBestByMeanScore()
	{
		Deck deck = MainClass.initDeck("mono_red_test.txt", catalogue, false);
		deck.translateUIDeck_To_mtgDeck();
		GameEngineMTG.ManaUseOptimizerState s = new GameEngineMTG.ManaUseOptimizerState();
		s.formula_drops = true;
		s.playsize = 40;
		s.gameLen = 5;
		s.t = 4;
		s.num_returns = 1;
		s.minLand = 12;
		s.maxLand = 18;
		s.maxCreature = 40;
		mtg2.Deck result = new mtg2.ManaUseOptimizer3().optimize(deck.mtg2Deck, s);
		var records = (Dictionary<byte[], GameEngineMTG.DeckPerfRecord>)typeof(GameEngineMTG.DeckPerfCache)
			.GetField("d", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(s.perfCache);
		Assert.True(records.Count > 1);
		Assert.Equal(records.Values.Max(r => r.sum_X / r.N), result.dpr.sum_X / result.dpr.N);
	}

	[Fact]
	public void MainClassChance_TunesItsDeck()
	{
		Deck uideck = MainClassChance.initDeck("/mydecks/brarevan.txt", catalogue, false);
		uideck.translateUIDeck_To_mtgDeck();
		mtg2.Deck result;
		mtg2.ManaUseOptimizer3 muo3;
		MainClassChance.testPerturbsPerSecond_MUO3(uideck.mtg2Deck, out result, out muo3, catalogue);
		Assert.Equal(40, result.cards.Count);
		Assert.True(muo3.count > 0);
		Assert.True(MainClassChance.testDeckQualityXray(result));
	}

	const string Header = "id,multiverseId,name,manaGeneric,manaColored,costToPlay,power,toughness,functionType,type,subtypes,speed,rarity,rank,keywords,description,variantId,fromZone,toZone,initialState,triggerPattern,effects\n";

	[Fact]
	public void Catalogue_QuotedFieldsAndEscapedQuotes()
	{
		Dictionary<int, Card> cards = Card.loadAllCardsFromCSV(Header
			+ "7,,Grizzly Bears,1,G,[],2,2,spell,Creature - Bear,\"[\"\"Bear\"\"]\",sorcery,common,50,[],\"A bear, \"\"grizzly\"\".\",,hand,battlefield,untapped,,[]\n");
		Card bears = cards[7];
		Assert.Equal("Grizzly Bears", bears.name);
		Assert.Equal("A bear, \"grizzly\".", bears.description);
		Assert.Equal(Constants.Game.Speed.sorcery, bears.speed);
	}

	[Fact]
	public void Catalogue_BadSpeedFailsTheLoad()
	{
		Assert.ThrowsAny<Exception>(() => Card.loadAllCardsFromCSV(Header
			+ "7,,Grizzly Bears,1,G,[],2,2,spell,Creature,[],slow,common,50,[],,,hand,battlefield,untapped,,[]\n"));
	}

	[Fact]
	public void Catalogue_EmptyQuotedCellIsEmpty()
	{
		Dictionary<int, Card> cards = Card.loadAllCardsFromCSV(Header
			+ "7,,Grizzly Bears,1,G,[],2,2,spell,Creature,[],sorcery,common,50,[],\"\",,hand,battlefield,untapped,,[]\n");
		Assert.Equal("", cards[7].description);
	}

	[Fact]
	public void Catalogue_RowWithOnlyQuotesForNameIsSkipped()
	{
		Dictionary<int, Card> cards = Card.loadAllCardsFromCSV(Header
			+ "7,,Grizzly Bears,1,G,[],2,2,spell,Creature,[],sorcery,common,50,[],,,hand,battlefield,untapped,,[]\r\n"
			+ ",,\"\"\"\",,,,,,,,,,,,,,,,,,,\r\n");
		Assert.Equal(new[] { 7 }, cards.Keys);
	}

	[Fact]
	public void BasicLandMakesOneManaOfItsColour()
	{
		Card forest = Deck.FindCardByName("Forest", catalogue);
		Assert.Equal("G", forest.manaColored);
	}

	[Fact]
	public void DeckList_SideboardSwitchAndUnknownName()
	{
		string message;
		Deck deck = Deck.loadDeck_MTGGOLDFISH_clipboard("4 Forest\n2 No Such Card\n\n3 Opt\n1 Mountain\n", catalogue, false, out message);
		Assert.Equal(4, deck.countIndividualCards(deck.landCardList));
		Assert.Equal(4, deck.countIndividualCards(deck.sideboard));
		Assert.Contains("No Such Card", message);
	}

	[Fact]
	public void DeckCsv_NameNotInTheCatalogueSkipsItsRow()
	{
		File.WriteAllText("unknown_name_deck.csv", "name,count,position\nForest,4,\nforest,2,\nOpt,3,SB\n");
		Deck deck = Deck.loadDeckFromCSV("../../bin/tests/run/unknown_name_deck.csv", catalogue);
		Assert.Equal(4, deck.countIndividualCards(deck.landCardList));
		Assert.Equal(3, deck.countIndividualCards(deck.sideboard));
	}
}
