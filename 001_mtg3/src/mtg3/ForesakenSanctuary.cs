/*
 * Land that always enters tapped; both predicates return true so the optimizer accounts for it.
 */
using mtg2;
using mtg3;
namespace mtg3
{
	public class ForesakenSanctuary : Generated_Card_Permanent_Land_NonBasicLand
	{
		public ForesakenSanctuary () : base()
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
