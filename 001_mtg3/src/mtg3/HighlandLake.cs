/*
 * Land that always enters tapped; the base ETB runs first, then the land is tapped, and both
 * predicates report it.
 */
namespace mtg3
{
	using mtg3;
	using mtg2;
	
	public class HighlandLake : Generated_Card_Permanent_Land_NonBasicLand
	{
		public HighlandLake () : base()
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
