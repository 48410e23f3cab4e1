/*
 * Abstract turn-based game contract that MyGame implements and GameData holds as its current game.
 */
using System;

public abstract class SomeGame
{
    public abstract void nextTurn();

    public abstract GamePlay getCurrentGame();

    public abstract GamePlay getOpponentGame();

    public abstract int getCurrentGameTurn(bool getOpponentGame = false);

    public abstract int startGameLoop();

    public abstract String combat();
}
