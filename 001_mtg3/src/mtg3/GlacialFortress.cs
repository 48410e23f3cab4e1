/*
 * Checkland configured to check for Island and Plains.
 */
namespace mtg3
{
	using mtg2;
	using mtg3;
	using mtg3.Infrastructure;
    
		public class GlacialFortress : Checkland
	{
		public GlacialFortress () : base()
		{
			type1 = "Island";
			type2 = "Plains";
		}
	}
}
