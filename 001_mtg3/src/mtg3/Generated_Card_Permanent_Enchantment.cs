using mtg2;

namespace mtg3
{
	/**
	 * @class Generated_Card_Permanent_Enchantment
	 */
	public class Generated_Card_Permanent_Enchantment : Generated_Card_Permanent
	{

      /** @fn Resolve
       * @brief Causes the effects of a permanent to execute
       * @param g Game4Shard object to resolve in
       */
		public virtual void Resolve(Game4Shard g) {
			// Default enchantment resolution just puts it into play under its owner.
			ETB(owner);
		}

		/** Constructs a generic Generated_Card_Permanent_Enchantment
		*/
		public Generated_Card_Permanent_Enchantment() : base() {
			IsAs.Add("Enchantment"); // default
		}
	}
}
