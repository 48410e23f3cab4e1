/*
 * A creature that runs the explore routine after joining the board. It scores five rank multiples
 * with a +1/+1 counter and four without one.
 */
using mtg2;
using mtg3.Infrastructure;

namespace mtg3
{
	public class QueensAgent : Generated_Card_Permanent_Creature_CreatureCard
	{
		public QueensAgent() : base () {}

		public override void ETB(Player controller) {
			base.ETB(controller);
			Explore.explore_ETB(controller,this);
		}
		public override double getMUOScore() {
			if(p1p1Counters>0)
				return 5*getRankMultiplier();
			else
				return 4*getRankMultiplier();
		}
	}
}
