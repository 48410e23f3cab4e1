/// <summary>
/// A catalogue card held with its copy count, starting at one copy and marked as not required.
/// </summary>
public class DeckCard
{
	public Card card;
	public int cardCount;
	public int mustHave;

	public DeckCard (Card card)
	{
		this.card = card;
		cardCount = 1;
		mustHave = 0;
	}
}
