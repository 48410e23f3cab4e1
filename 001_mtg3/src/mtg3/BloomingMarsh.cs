/*
 * Land with no behavior of its own; everything comes from Fastland.
 */
namespace mtg3
{
	using mtg3.Infrastructure;

    public class BloomingMarsh:Fastland
    {
		public BloomingMarsh () : base()
		{
		}


    }
}
