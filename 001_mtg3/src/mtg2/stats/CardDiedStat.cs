namespace mtg2.stats
{
	/// <summary> cards and mana a player lost at the end of a damage step
	/// </summary>
	public class CardDiedStat
	{
		/// <summary>
		/// simBigResult copies these into BattleStat as mana and cards lost.
		/// </summary>
		public int manaSpent;
		public int cardsLost;
	}
}
