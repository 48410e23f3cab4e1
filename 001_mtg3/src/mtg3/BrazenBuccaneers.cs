/*
 * Creature that explores on entering play; its optimizer score depends on whether exploring added
 * a +1/+1 counter.
 */
using mtg3;
using mtg3.Infrastructure;
namespace mtg3
{
	public class BrazenBuccaneers : Generated_Card_Permanent_Creature_CreatureCard
	{
		public BrazenBuccaneers () : base()
		{
		}

		public override void ETB(mtg2.Player controller){
			base.ETB (controller);
			//put on battlefield
			mtg3.Infrastructure.Explore.explore_ETB(controller, this);
		}

		public override double getMUOScore(){
			// With no counters it scores three quarters of the base score: a base of 4 gives 3.
			// With any counter it scores the full base.
			if(p1p1Counters <= 0){
				return 3.0*base.getMUOScore()/4.0;
			}else{
				return base.getMUOScore();
			}
		}
	}
}
