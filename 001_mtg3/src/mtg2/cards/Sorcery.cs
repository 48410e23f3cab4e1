/*
 * A plain card named "Sorcery" with the isSorcery flag set.
 */
namespace mtg2.cards
{
	public class Sorcery:Card
	{
		public Sorcery()
		{
			this.name = "Sorcery";
			this.isSorcery = true;
		}
	}
}
