using mtg2;

namespace mtg3
{
	/**
	 * @class Generated_Card_Instant
	 */
	public abstract class Generated_Card_Instant : Card
	{
		/** @fn Resolve
		 * @param g Game4Shard object to resolve in
		 */
		public abstract void Resolve(Game4Shard g);

		
		/** Constructs a generic Generated_Card_Instant
		*/
		public Generated_Card_Instant() : base() {
			// Every instant carries the Instant tag for IsA checks.
			IsAs.Add("Instant"); // default
		}


		
	}
}
