/*
 * A Checkland whose two land types are set to Mountain and Forest.
 */
using mtg2;
using mtg3.Infrastructure;

namespace mtg3
{
	public class RootboundCrag : Checkland
	{
		public RootboundCrag() : base()
		{
			type1 = "Mountain";
			type2 = "Forest";
		}
	}
}
