/*
 * A basic land that adds a Waste tag to its inherited land tags.
 */
using mtg2;

namespace mtg3
{
	public class Waste : Generated_Card_Permanent_Land_BasicLand
	{
		public Waste() : base()
		{
			IsAs.Add("Waste");
		}
	}
}
