/*
 * Creature that explores on entering play and scores lower if that exploration added no +1/+1
 * counter.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class DireFleetInterloper : Generated_Card_Permanent_Creature_CreatureCard
	{
		public DireFleetInterloper ()
		{
		}

		public override void ETB(mtg2.Player controller){
			base.ETB (controller);
			//put on battlefield
			mtg3.Infrastructure.Explore.explore_ETB(controller, this);
		}

		public override double getMUOScore(){
			// With no counter it scores three quarters of the base; with any counter it scores the
			// full base.
			if(p1p1Counters <= 0){
				return 3.0*base.getMUOScore()/4.0;
			}else{
				return base.getMUOScore();
			}
		}

	}
}
