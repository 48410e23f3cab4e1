/*
 * A basic land that adds a Swamp tag to its Land and BasicLand tags.
 */
using mtg2;

namespace mtg3
{
	public class Swamp : Generated_Card_Permanent_Land_BasicLand
	{
		public Swamp() : base()
		{
			IsAs.Add("Swamp");
		}
	}
}
