using System.IO;
using System.Linq;
using Xunit;

/// <summary>The turn rules of GamePlay and MyGame that the battle and stats screens play by.</summary>
public class GamePlayTests
{
	static readonly Card forest;

	static GamePlayTests()
	{
		string csv = File.ReadAllText(Path.Combine(EngineDir.Root, "Resources", "Cards", "CardsCSV.csv"), System.Text.Encoding.Latin1);
		forest = Card.loadAllCardsFromCSV(csv).Values.First(c => c.name == "Forest");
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
}
