/*
 * A nonbasic land that always enters tapped. ETB taps it after the base adds it to the board, and
 * both checks report true.
 */
using mtg2;
using mtg3.Infrastructure;

namespace mtg3
{
	public class StoneQuarry : Generated_Card_Permanent_Land_NonBasicLand
	{
		public StoneQuarry() : base()
		{
		}

		public override void ETB(Player controller)
		{
			base.ETB(controller);
			isTapped = true;
		}
		public override bool wouldEnterTapped() {
			return true;
		}
		public override bool wouldAlwaysEnterTapped() {
			return true;
		}
	}
}
