/*
 * Basic land tagged "Mountain" so IsA checks can find it.
 */
using mtg2;
using mtg3;
namespace mtg3
{
	public class Mountain : Generated_Card_Permanent_Land_BasicLand
	{
		public Mountain () : base()
		{
			IsAs.Add ("Mountain");
		}

	}
}
