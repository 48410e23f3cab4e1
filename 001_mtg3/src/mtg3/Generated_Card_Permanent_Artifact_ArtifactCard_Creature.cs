using mtg2;

namespace mtg3
{
	/**
	 * @class Generated_Card_Permanent_Artifact_ArtifactCard_Creature
	 */
	public class Generated_Card_Permanent_Artifact_ArtifactCard_Creature : Generated_Card_Permanent_Artifact_ArtifactCard
	{
		
		/** Constructs a generic Generated_Card_Permanent_Artifact_ArtifactCard_Creature
		*/
		public Generated_Card_Permanent_Artifact_ArtifactCard_Creature() : base()
		{
		}
	}
}
