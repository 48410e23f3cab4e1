/*
 * Land that always enters tapped; both predicates return true so the optimizer treats it that way.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class CinderBarrens : Generated_Card_Permanent_Land_NonBasicLand {

		public CinderBarrens () : base()
		{
		}

		public override void ETB(Player controller){
			base.ETB (controller);
			this.isTapped = true;
		}


		public override bool wouldEnterTapped(){
			return true;
		}


		public override bool wouldAlwaysEnterTapped(){
			return true;
		}
	}
}
