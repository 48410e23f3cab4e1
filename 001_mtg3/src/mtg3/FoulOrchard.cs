/*
 * Land that always enters tapped; both predicates return true so the optimizer accounts for it.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class FoulOrchard : Generated_Card_Permanent_Land_NonBasicLand
	{
		public FoulOrchard () : base()
		{
		}

		public override void ETB(Player controller){
			base.ETB(controller);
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
