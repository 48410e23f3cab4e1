using mtg2;

namespace mtg3
{
	/**
	 * @class Generated_Card_Sorcery
	 */
	public abstract class Generated_Card_Sorcery : Card
	{
      /** @fn Resolve
		 * @param g Game4Shard object to resolve in
		 */
		public abstract void Resolve(Game4Shard g);

		/** Constructs a generic Generated_Card_Sorcery
		*/
		public Generated_Card_Sorcery() : base() {
			// Every sorcery carries the Sorcery tag for IsA checks.
			IsAs.Add("Sorcery"); // default
		}
	}
}
