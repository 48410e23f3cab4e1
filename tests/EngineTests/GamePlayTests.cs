using System.IO;
using System.Linq;
using Xunit;

/// <summary>The turn rules of GamePlay and MyGame that the battle and stats screens play by.</summary>
public class GamePlayTests
{
	static readonly Card forest;
	static readonly Card attune;

	static GamePlayTests()
	{
		string csv = File.ReadAllText(Path.Combine(EngineDir.Root, "Resources", "Cards", "CardsCSV.csv"), System.Text.Encoding.Latin1);
		forest = Card.loadAllCardsFromCSV(csv).Values.First(c => c.name == "Forest");
		attune = Card.loadAllCardsFromCSV(csv).Values.First(c => c.name == "Attune with Aether");
	}

	/// <summary>A game of a deck of forests, made current: a land's addMana effect reaches the game through GameData.</summary>
	static MyGame forests(int count)
	{
		Deck deck = new Deck("forests");
		for (int i = 0; i < count; i++)
			deck.addCardToDeck(forest);
		MyGame game = new MyGame(deck);
		GameStateManagerFactory.instance = new GameStateManagerGE();
		GameStateManagerFactory.instance.getGameData().currentGame = game;
		return game;
	}

	[Fact]
	public void GameLoop_EachTurnAfterTheFirstDrawsOneCard_AndEveryTurnPlaysOneLand()
	{
		MyGame game = forests(40);
		int turns = game.startGameLoop();
		GamePlay side = game.getCurrentGame();
		Assert.Equal(26, turns);
		Assert.Equal(turns, side.Battlefield.Count);
		Assert.Equal(40 - 7 - (turns - 1), side.Library.Count);
		Assert.Equal(7 + turns - 1 - turns, side.Hand.Count);
	}

	[Fact]
	public void PlayCard_PlaysOneLandATurn_OnlyInAMainPhase()
	{
		GamePlay side = forests(10).getCurrentGame();
		side.Phase = Constants.Game.Phase.main_first;
		side.playCard(side.Hand[0]);
		side.playCard(side.Hand[0]);
		Assert.Single(side.Battlefield);
		Assert.Equal("G 1   R 0   W 0   B 0   U 0   C 0   ", side.totalManaCountStr());

		side.TurnCount++;
		side.Phase = Constants.Game.Phase.combat_begin;
		side.playCard(side.Hand[0]);
		Assert.Single(side.Battlefield);
		side.Phase = Constants.Game.Phase.main_second;
		side.playCard(side.Hand[0]);
		Assert.Equal(2, side.Battlefield.Count);
		Assert.Equal(5, side.Hand.Count);
	}

	/// <summary>A hand of sorceries costing G and a tap, with no land to pay the G.</summary>
	static GamePlay manaAndTapCards()
	{
		Card card = new Card(attune);
		card.costToPlay = new System.Collections.Generic.List<Effect>(attune.costToPlay) { Effect.newEmptyEffect("tap") };
		Deck deck = new Deck("mana and tap");
		for (int i = 0; i < 10; i++)
			deck.addCardToDeck(card);
		GamePlay side = new GamePlay();
		side.initGamePlay(deck);
		side.Phase = Constants.Game.Phase.main_first;
		return side;
	}

	[Fact]
	public void ManaAndTapCost_UnpaidManaIsNotOfferedAsPlayable()
	{
		GamePlay side = manaAndTapCards();
		Assert.False(side.canPayCardCost(side.Hand[0]));
		Assert.Empty(side.playPossibleSorceries(side.Hand));
	}

	[Fact]
	public void ManaAndTapCost_UnpaidManaIsNotPlayed()
	{
		GamePlay side = manaAndTapCards();
		side.playCard(side.Hand[0]);
		Assert.Equal(7, side.Hand.Count);
		Assert.Empty(side.Graveyard);
	}

	[Fact]
	public void MuGameLoop_PlaysTurns()
	{
		forests(1);
		Deck deck = new Deck("forests");
		for (int i = 0; i < 40; i++)
			deck.addCardToDeck(forest);
		Assert.DoesNotContain("Avg. Turns per Game: 0", MyMuGame.runMultipleLoops(1, deck));
	}
}
