/*
 * Creature that explores on entering play. Its score is 2.5/3 of base without a +1/+1 counter and
 * 3.5/3 with one.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class EmissaryofSunrise : Generated_Card_Permanent_Creature_CreatureCard
	{
		public EmissaryofSunrise () : base()
		{
		}

		public override void ETB(mtg2.Player controller){
			base.ETB (controller);
			mtg3.Infrastructure.Explore.explore_ETB(controller, this);
		}

		public override double getMUOScore(){
			if(p1p1Counters <= 0){
				// A base of 3 gives 2.5 here, against 3.5 when a counter is present.
				return 2.5*base.getMUOScore()/3.0;
			}else{
				return 3.5*base.getMUOScore()/3.0;
			}
		}
	}
}
