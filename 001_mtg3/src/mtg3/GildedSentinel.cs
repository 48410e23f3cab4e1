/*
 * Artifact creature scored at three quarters of its base value; a base of 4 gives 3.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class GildedSentinel : Generated_Card_Permanent_Artifact_ArtifactCard_Creature_CreatureCard
	{
		public GildedSentinel () : base()
		{
		}

		public override double getMUOScore()
		{
			return 3.0 * base.getMUOScore () / 4.0;
		}
	}
}
