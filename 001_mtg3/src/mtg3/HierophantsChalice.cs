/*
 * Artifact scored at one third of its base value; a base of 3 gives 1.
 */
using mtg3;

namespace mtg3
{
	using mtg2;
	using mtg3.Infrastructure;
	
	public class HierophantsChalice : Generated_Card_Permanent_Artifact_ArtifactCard
	{
		public HierophantsChalice () : base()
		{
		}

		public override double getMUOScore()
		{
			return 1.0 / 3.0 * base.getMUOScore ();
		}
	}
}
