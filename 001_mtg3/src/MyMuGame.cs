/*
 * Simulates one player's game with a Deck through GamePlay, with no opponent acting. startGameLoop
 * advances phases through onNextPhaseClick, and only the first main phase plays cards: a land,
 * mana, then sorceries and instants, tallying the mana they consume. runMultipleLoops averages the
 * turn count over fresh games, and combat applies one attack between two GamePlay objects.
 */
using System;
using System.Collections.Generic;
using mtg2;
using GameEngineMTG;

public class MyMuGame : SomeGame
{
	private GamePlay the_game = new GamePlay();
	public double mana_spent;
	public int turns_to_play;

	public MyMuGame(Deck deck) {
		the_game.initGamePlay(deck);
		// When have_zero_or_one_lands reports true the game is set up once more from the same
		// deck; the second setup is kept whatever it holds.
		if (the_game.have_zero_or_one_lands()) {
			the_game = new GamePlay();
			the_game.initGamePlay(deck);
		}
		mana_spent = 0;
		// The same bound as MyGame, which plays while its turn count is at most 25.
		turns_to_play = 26;
	}

	public override void nextTurn() {
		the_game.TurnCount++;
	}


	/// <summary>
	/// Starts the game loop.
	/// Return number of turns.
	/// This method is used by Unit testing.
	/// </summary>
	public override int startGameLoop()
	{
		int loopLimit = turns_to_play;
		while (the_game.TurnCount < loopLimit)
		{
			switch(the_game.Phase) {
			case Constants.Game.Phase.main_first:

				playCardList(Constants.Game.Zone.hand, the_game.playLandFromHand());
				playCardList(Constants.Game.Zone.battlefield, the_game.generatePossibleMana());
	
				// Read after lands and mana generation, so the difference below counts only what
				// sorceries and instants used: 5 before and 2 after adds 3 to mana_spent.
				int manaBefore = the_game.getActualCountofActualMana();

				playCardList(Constants.Game.Zone.hand, the_game.playPossibleSorceries (the_game.Hand));
				int manaAfterSorceries = the_game.getActualCountofActualMana();
				if (0 != manaAfterSorceries)
					playCardList(Constants.Game.Zone.hand,  the_game.playPossibleInstants());

				int manaAfterInstants = the_game.getActualCountofActualMana();

				mana_spent += (manaBefore - manaAfterInstants);

				// mana_spent is cumulative, so the limit shrinks only while nothing has been spent
				// in any main phase yet; each such idle turn ends the game one turn sooner.
				if (0 == mana_spent)
				{
					loopLimit--;
				}

				break;

			case Constants.Game.Phase.untap:
				break;

			case Constants.Game.Phase.upkeep:
				break;

			case Constants.Game.Phase.draw:
				break;

			case Constants.Game.Phase.combat_begin:
				break;
			}
			onNextPhaseClick();
		}
		return (the_game.TurnCount);
	}

	private void playCardList(Constants.Game.Zone zone, List<GameCard> gameCardList)
	{
		Dictionary<int, int> cardIdCounts = new Dictionary<int, int> ();

		foreach (GameCard gameCard in gameCardList)
		{
			if (!cardIdCounts.ContainsKey (gameCard.card.id))
			{
				cardIdCounts.Add(gameCard.card.id, 0);
			}
			else
			{
				cardIdCounts[gameCard.card.id] += 1;
			}
			the_game.playCard(gameCard);
		}

	}

	private void onNextPhaseClick()
	{
		// Phase cycle: wait_for_turn, untap (all cards untapped), draw (default count drawn),
		// main_first, combat_begin, then back to wait_for_turn, which is where TurnCount rises.
		switch(the_game.Phase) {
		case Constants.Game.Phase.wait_for_turn:
			the_game.Phase = Constants.Game.Phase.untap;
			the_game.untapAllCards ();
			break;
		case Constants.Game.Phase.untap:
			the_game.Phase = Constants.Game.Phase.draw;
			the_game.draw (Constants.Game.Rules.DefaultDrawEachTurnCardCount);
			break;

		case Constants.Game.Phase.draw:
			the_game.Phase = Constants.Game.Phase.main_first;
			break;

		case Constants.Game.Phase.main_first:
			the_game.Phase = Constants.Game.Phase.combat_begin;
			break;

		case Constants.Game.Phase.combat_begin:
			the_game.Phase = Constants.Game.Phase.wait_for_turn;
			nextTurn();
			break;

		case Constants.Game.Phase.upkeep:
			break;
		}
	}

	public static string runMultipleLoops(int loopCount, Deck deck)
	{
		DateTime timeOfInitialization = DateTime.Now;
		int totalTurnCount = 0;
		for (int i = 0; i < loopCount; i++)
		{
			MyMuGame myMuGame = new MyMuGame (deck);
			totalTurnCount += myMuGame.startGameLoop ();
		}
		DateTime endTime = DateTime.Now;

		// Elapsed uses Duration, so the subtraction order doesn't matter; the average is integer
		// division, so 205 turns over 10 games reads 20, and a loopCount of 0 throws.
		return 	"Games: " + loopCount + "" +
			"\nStart: " + timeOfInitialization.ToString () +
			"\nEnd: " + endTime.ToString () +
			"\nElapsed: " + (timeOfInitialization - endTime).Duration().ToString() + 
			"\nAvg. Turns per Game: " + totalTurnCount/loopCount;
	}

	/// <summary>
	/// All chosen attackers hit unblocked: their powers are summed and the blocker loses that much
	/// life; the returned log is empty when none attack.
	/// </summary>
	public string combat (GamePlay attacker, GamePlay blocker)
	{
		string totalInfo = "";
		List<GameCard> gameCardList = attacker.chooseAttackersBlockers ();
		if (gameCardList.Count > 0) {
			int total_attack_power = 0;

			totalInfo += "\nATTACK";
			foreach (GameCard gameCard in gameCardList)
			{
				total_attack_power += gameCard.card.power;
				totalInfo += "\n" + gameCard.card.name + " " + gameCard.card.power + "/" + gameCard.card.toughness;
			}

			blocker.loseLife(total_attack_power);
			totalInfo += "\nLose Life: " + total_attack_power;
		}
		return totalInfo;
	}

	public override int getCurrentGameTurn (bool getOpponentGame = false)
	{
		return 0;
	}

	public override GamePlay getCurrentGame () {
		return the_game;
	}

	/// <summary>
	/// Both games are the same GamePlay, as this mode has no separate opponent.
	/// </summary>
	public override GamePlay getOpponentGame () {
		return the_game;
	}

	public override string combat () {
		return "";
	}
}
