/*
 * A Fastland that adds no behavior beyond its base class.
 */
using mtg2;
using mtg3.Infrastructure;

namespace mtg3
{
	public class SpirebluffCanal : Fastland
	{
		public SpirebluffCanal() : base()
		{
		}
	}
}
