using mtg2;

namespace mtg3
{
	/**
	 * @class Generated_Card_Permanent_Artifact
	 */
	public class Generated_Card_Permanent_Artifact : Generated_Card_Permanent
	{
		/** Constructs a generic Generated_Card_Permanent_Artifact
		*/
		public Generated_Card_Permanent_Artifact() : base() {
			// Adds Artifact on top of the Permanent tag set by the base.
			IsAs.Add("Artifact");
		}
	}
}
