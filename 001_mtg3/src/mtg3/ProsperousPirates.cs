/*
 * An artifact that, after joining its controller's board, puts two treasure tokens into play for
 * its owner, scored 3.5 rank multiples.
 */
using mtg2;

namespace mtg3
{
	public class ProsperousPirates : Generated_Card_Permanent_Artifact_ArtifactCard
	{
		public ProsperousPirates() : base() {
		}

		public override double getMUOScore()
		{
			return 3.5 * getRankMultiplier();
		}

		public override void ETB(Player controller)
		{
			base.ETB(controller);
			TreasureToken.putOneInPlay(owner);
			TreasureToken.putOneInPlay(owner);
		}

	}
}
