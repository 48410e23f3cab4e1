using mtg2;

namespace mtg3
{
	/**
	 * @class Generated_Card_Permanent_Artifact_ArtifactCard_Creature_CreatureCard
	 */
	public class Generated_Card_Permanent_Artifact_ArtifactCard_Creature_CreatureCard : Generated_Card_Permanent_Artifact_ArtifactCard_Creature
	{
		/** Constructs a generic Generated_Card_Permanent_Artifact_ArtifactCard_Creature_CreatureCard
		*/
		public Generated_Card_Permanent_Artifact_ArtifactCard_Creature_CreatureCard() : base()
		{
		}
		/**
         * @fn A default Resolve implementation that causes ETB
         */
		public virtual void Resolve(Game4Shard g) {
			// Goes into play under its owner, not whoever cast it.
			ETB(owner);
		}
	}
}
