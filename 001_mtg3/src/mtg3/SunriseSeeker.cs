/*
 * A creature that explores after entering. Without a +1/+1 counter it scores four fifths of the
 * base score.
 */
using mtg2;
using mtg3.Infrastructure;

namespace mtg3
{
	public class SunriseSeeker : Generated_Card_Permanent_Creature_CreatureCard
	{
		public SunriseSeeker() : base()
		{
		}

		public override void ETB(Player controller)
		{
			base.ETB(controller);
			Explore.explore_ETB(controller,this);
		}
		public override double getMUOScore()
		{
			if(p1p1Counters>0)
				return base.getMUOScore();
			else
				return base.getMUOScore() * 4 / 5;
		}
	}
}
