/*
 * A creature that calls the explore routine after entering. It scores 3.5 rank multiples with a
 * +1/+1 counter, else 2.5.
 */
using mtg2;
using mtg3.Infrastructure;

namespace mtg3
{
	public class SirenLookout : Generated_Card_Permanent_Creature_CreatureCard
	{
		public SirenLookout() : base()
		{
		}

		public override void ETB(Player controller)
		{
			base.ETB(controller);
			// Explore ETB
			Explore.explore_ETB(controller,this);
		}
		public override double getMUOScore()
		{
			if(p1p1Counters>0)
				return 3.5*getRankMultiplier();
			else
				return 2.5*getRankMultiplier();
		}
	}
}
