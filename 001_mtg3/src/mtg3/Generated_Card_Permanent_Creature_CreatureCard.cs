using mtg2;

namespace mtg3
{
	/**
	 * @class Generated_Card_Permanent_Creature_CreatureCard
	 */
	public class Generated_Card_Permanent_Creature_CreatureCard : Generated_Card_Permanent_Creature
	{
		/** @fn Resolve
		 * @brief Causes the effects of a permanent to execute
		 * @param g Game4Shard object to resolve in
		 */
		public virtual void Resolve(Game4Shard g) {
			// Resolving a creature puts it into play under its owner.
			ETB(owner);
		}

		/** Constructs a generic Generated_Card_Permanent_Creature_CreatureCard
		*/
		public Generated_Card_Permanent_Creature_CreatureCard() : base() {
		}
	}
}
