/*
 * A creature that, once on the board, draws its controller one library card and adds two energy.
 */
using mtg2;

namespace mtg3
{
	public class RogueRefiner : Generated_Card_Permanent_Creature_CreatureCard
	{
		public RogueRefiner() : base() {}

		public override void ETB(Player controller) {
			base.ETB(controller);
			controller.hand.drawFrom(controller.library,1);
			controller.NRG += 2;
		}
		public override double getMUOScore() {
			return 2.5*getRankMultiplier();
		}
	}
}
