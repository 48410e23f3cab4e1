using mtg2;

namespace mtg3
{
	/**
	 * @class Generated_Permanent_Artifact
	 */
	public class Generated_Permanent_Artifact : Permanent
	{
		/** Constructs a generic Generated_Permanent_Artifact
		 */
		public Generated_Permanent_Artifact() : base() {
			// Permanent-based artifact, apart from the card hierarchy.
			IsAs.Add("Artifact"); // default
		}
	}
}
