using mtg2;

namespace mtg3
{
	/** @class Generated_Card_Permanent_Artifact_ArtifactCard */
	public class Generated_Card_Permanent_Artifact_ArtifactCard : Generated_Card_Permanent_Artifact
	{
        /**  Constructs a generic Generated_Card_Permanent_Artifact_ArtifactCard*/
		public Generated_Card_Permanent_Artifact_ArtifactCard() : base() {
			IsAs.Add("ArtifactCard");
		}
		/**
         * @fn A default Resolve implementation that causes ETB
         */
		public virtual void Resolve(Game4Shard g) {
			// Resolving an artifact puts it into play under its owner.
			ETB(owner);
		}
	}
}
