/*
 * Creature that explores twice in a row on entering play; its score rises with each resulting
 * counter.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class JadelightRanger : Generated_Card_Permanent_Creature_CreatureCard
	{
		public JadelightRanger () : base()
		{
			
		}

		public override void ETB(mtg2.Player controller){
			base.ETB (controller);

			mtg3.Infrastructure.Explore.explore_ETB(controller, this);
			mtg3.Infrastructure.Explore.explore_ETB(controller, this);

		}

		public override double getMUOScore(){
			// With 0 counters it scores half the base, with 1 counter 2.5/3 of base, and any other
			// count uses 3.5/3. A base of 3 gives 1.5, 2.5 or 3.5.
			if(p1p1Counters == 0){
				return 1.5*base.getMUOScore()/3.0;
			}else if(1 == p1p1Counters){
				return 2.5*base.getMUOScore()/3.0;
			}else{
				return 3.5*base.getMUOScore()/3.0;
			}
		}
	}
}
