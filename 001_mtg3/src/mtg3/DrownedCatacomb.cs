/*
 * Checkland configured to check for Island and Swamp.
 */
namespace mtg3
{
	using mtg3.Infrastructure;

	public class DrownedCatacomb : Checkland
	{
		public DrownedCatacomb () : base()
		{
			type1 = "Island";
			type2 = "Swamp";
		}
	}
}
