using mtg2;

namespace mtg3
{
	/**
	 * @class Generated_Card_Permanent_Land_BasicLand
	 */
	public class Generated_Card_Permanent_Land_BasicLand : Generated_Card_Permanent_Land
	{
		
		/** Constructs a generic Generated_Card_Permanent_Land_BasicLand
		*/
		public Generated_Card_Permanent_Land_BasicLand() : base() {
			// BasicLand tag is what library fetches look for.
			IsAs.Add("BasicLand"); // default
		}
	}
}
