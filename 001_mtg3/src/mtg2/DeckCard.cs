namespace mtg2
{
	/// <summary>
	/// A card held with its copy count, starting at one copy and marked as not required.
	/// </summary>
	public class DeckCard
	{
		#region properties
		public Card card;
		public int cardCount;
		public int mustHave;
		#endregion
		#region constructors
		public DeckCard (Card card)
		{
			this.card = card;
			cardCount = 1;
			mustHave = 0;
		}
		#endregion
	}
}
