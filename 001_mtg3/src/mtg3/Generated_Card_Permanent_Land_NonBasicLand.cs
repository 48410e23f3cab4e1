using mtg2;

namespace mtg3
{
	/**
	 * @class Generated_Card_Permanent_Land_NonBasicLand
	 */
	public class Generated_Card_Permanent_Land_NonBasicLand : Generated_Card_Permanent_Land
	{
		
		/** Constructs a generic Generated_Card_Permanent_Land_NonBasicLand
		*/
		public Generated_Card_Permanent_Land_NonBasicLand() : base() {
			// Tag separates these from basics so fetch effects skip them.
			IsAs.Add("NonBasicLand"); // default
		}
	}
}
