/*
 * Basic land tagged "Forest" so IsA checks can find it.
 */
using mtg2;
using mtg3;
namespace mtg3
{
	public class Forest : Generated_Card_Permanent_Land_BasicLand
	{
		public Forest () : base()
		{
			IsAs.Add ("Forest");
		}
	}
}
