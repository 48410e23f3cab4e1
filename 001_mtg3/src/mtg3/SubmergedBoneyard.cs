/*
 * A nonbasic land that always enters tapped. It is tapped right after the base ETB, and both
 * enter-tapped checks return true.
 */
using mtg2;

namespace mtg3
{
	public class SubmergedBoneyard : Generated_Card_Permanent_Land_NonBasicLand
	{
		public SubmergedBoneyard() : base() {}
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
