using mtg2;

namespace mtg3
{
	/**
	 * @class Generated_Card_Permanent_Creature
	 */
	public class Generated_Card_Permanent_Creature : Generated_Card_Permanent
	{
		/** Constructs a generic Generated_Card_Permanent_Creature
		*/
		public Generated_Card_Permanent_Creature() : base()
		{
		}
	}
}
