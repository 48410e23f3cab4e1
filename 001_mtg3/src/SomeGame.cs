using System;
using mtg2;
using GameEngineMTG;


/// <summary>
/// The game API that runs a simulated game loop and reports turns and combat.
/// Drives a two-sided match. "Current" and "opponent" swap each time nextTurn is called.
/// </summary>
public abstract class SomeGame
{
	#region public methods

	/// <summary>
	/// Starts the game loop.
	/// Return number of turns.
	/// This method is used by Unit testing.
	/// </summary>
	public abstract int startGameLoop();

	public abstract int getCurrentGameTurn (bool getOpponentGame = false);

	public abstract GamePlay getCurrentGame ();
	public abstract GamePlay getOpponentGame ();

	public abstract string combat ();

	/// <summary>
	/// Nexts the turn.
	/// </summary>
	public abstract void nextTurn ();
	#endregion

}
