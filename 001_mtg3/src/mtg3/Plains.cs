/*
 * Basic land tagged "Plains" so IsA checks can find it.
 */
using mtg2;
using mtg3;
namespace mtg3
{
	public class Plains : Generated_Card_Permanent_Land_BasicLand
	{
		public Plains () : base()
		{
			IsAs.Add ("Plains");
		}
	}
}
