/*
 * A nonbasic land that enters tapped. ETB taps it after the base call, and both checks return
 * true.
 */
using mtg2;

namespace mtg3
{
	public class TimberGorge : Generated_Card_Permanent_Land_NonBasicLand
	{
		public TimberGorge() : base()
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
