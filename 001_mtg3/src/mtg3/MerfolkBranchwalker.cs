/*
 * Creature that explores on entering play, scoring 1.25 × base with a counter and 0.75 × base
 * without one.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class MerfolkBranchwalker : Generated_Card_Permanent_Creature_CreatureCard
	{
		public MerfolkBranchwalker () : base()
		{
		}

		public override void ETB (Player controller)
		{
			base.ETB (controller);
			mtg3.Infrastructure.Explore.explore_ETB(controller, this);
		}

		public override double getMUOScore(){
			if(p1p1Counters > 0){
				return (2.5 * base.getMUOScore ())/2.0;
			} else {
				return (1.5 * base.getMUOScore()) /2.0;
			}
		}
	}
}
