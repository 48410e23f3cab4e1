/*
 * A creature that, after joining the board, puts one treasure token into play for its owner. It
 * scores two rank multiples.
 */
using mtg2;
using mtg3.Infrastructure;

namespace mtg3
{
	public class SailorofMeans : Generated_Card_Permanent_Creature_CreatureCard
	{
		public SailorofMeans() : base () {}

		public override double getMUOScore() {
			return 2*getRankMultiplier();
		}

		public override void ETB(Player controller) {
			base.ETB(controller);
			TreasureToken.putOneInPlay(owner);
		}
	}
}
