/*
 * Creature that grants its controller one energy after entering the board.
 */
using mtg2;
using mtg3;

namespace mtg3
{
	public class GlintSleeveSiphoner : mtg3.Generated_Card_Permanent_Creature_CreatureCard {
		public GlintSleeveSiphoner () : base()
		{
		}

		public override void ETB(Player controller){
			base.ETB (controller);
			controller.NRG += 1;
        }
	}
}
