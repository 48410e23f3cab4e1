using mtg2;

namespace mtg3
{
	/**
	 * @class Generated_Card_Permanent_Land
	 */
	public class Generated_Card_Permanent_Land : Generated_Card_Permanent
	{
		/** Constructs a generic Generated_Card_Permanent_Land
		*/
		public Generated_Card_Permanent_Land() : base() {
			// Tags every land so land checks can use IsA.
			IsAs.Add("Land");
		}
	}
}
