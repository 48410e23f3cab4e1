/*
 * Checkland configured to check for Mountain and Swamp.
 */
namespace mtg3
{
	using mtg3.Infrastructure;

    public class DragonskullSummit : Checkland
	{
		public DragonskullSummit () : base()
		{
			type1 = "Mountain";
			type2 = "Swamp";
		}
	}
}
