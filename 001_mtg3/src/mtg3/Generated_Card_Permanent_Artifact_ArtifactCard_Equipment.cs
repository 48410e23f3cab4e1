using mtg2;

namespace mtg3
{
	/**
	 * @class Generated_Card_Permanent_Artifact_ArtifactCard_Equipment
	 */
	public abstract class Generated_Card_Permanent_Artifact_ArtifactCard_Equipment : Generated_Card_Permanent_Artifact_ArtifactCard
	{
		/** @fn Equip
		 * @param g Game4Shard object to resolve in
		 * @param target card to equip with this
		 */
		public abstract void Equip(Game4Shard g, Card target);

		
		/** Constructs a generic Generated_Card_Permanent_Artifact_ArtifactCard_Equipment
		*/
		public Generated_Card_Permanent_Artifact_ArtifactCard_Equipment() : base() {
			// Every equipment carries the Equipment tag for IsA checks.
			IsAs.Add("Equipment"); // default
		}


		
	}
}
