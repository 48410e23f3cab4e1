/*
 * A creature that explores after entering. It scores 2.5 rank multiples when it holds +1/+1
 * counters and 1.5 otherwise.
 */
using mtg2;
using mtg3.Infrastructure;

namespace mtg3
{
	public class SeekersSquire : Generated_Card_Permanent_Creature_CreatureCard
	{
		public SeekersSquire() : base() {}
		public override void ETB(Player controller) {
			base.ETB(controller);
			Explore.explore_ETB(controller,this);
		}
		public override double getMUOScore() {
			if(p1p1Counters>0)
				return 2.5*getRankMultiplier();
			else
				return 1.5*getRankMultiplier();
		}
	}
}
