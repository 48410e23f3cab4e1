/*
 * A Checkland whose two land types are set to Plains and Forest.
 */
using mtg2;
using mtg3.Infrastructure;

namespace mtg3
{
	public class SunpetalGrove : Checkland
	{
		public SunpetalGrove() : base()
		{
			type1 = "Plains";
			type2 = "Forest";
		}
	}
}
