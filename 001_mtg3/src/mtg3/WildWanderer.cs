/*
 * A creature that, after entering, puts a basic land taken from its controller onto the board
 * tapped, if one exists.
 */
using mtg2;

namespace mtg3
{
	public class WildWanderer : Generated_Card_Permanent_Creature_CreatureCard
	{
		public WildWanderer() : base() {}

		public override void ETB(Player controller) {
			base.ETB(controller);
			Card srcLand = controller.getBasicLand();
			if(srcLand!=null) {
				controller.board.cards.Add(srcLand);
				srcLand.isTapped = true; // and tapped
			}
		}
		public override double getMUOScore() {
			return 2.63*getRankMultiplier();
		}
	}
}
