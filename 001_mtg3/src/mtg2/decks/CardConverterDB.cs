/*
 * Declares an empty public class with no members.
 */
namespace mtg2.decks
{
	public class CardConverterDB
	{
	}
}
