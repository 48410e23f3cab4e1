/*
 * Land with no behavior of its own; everything comes from Fastland.
 */
using mtg3.Infrastructure;

namespace mtg3
{
	public class InspiringVantage : Fastland
	{
		public InspiringVantage () : base()
		{
		}
	}
}
