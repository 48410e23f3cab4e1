/*
 * Basic land tagged "Island" so IsA checks can find it.
 */
using mtg2;
using mtg3;
namespace mtg3
{
	public class Island : Generated_Card_Permanent_Land_BasicLand
	{
		public Island () : base()
		{
			IsAs.Add ("Island");
		}
	}
}
