/*
 * Nonbasic land with two mana modes: the first has a single activation-cost slot, and the second
 * costs a tap plus one energy. Each mode sets its own produced ManaShard. Entering play puts the
 * land on the board through the base class and gives its controller one energy.
 */
namespace mtg3
{
    using mtg2;
	public class AetherHub : Generated_Card_Permanent_Land_NonBasicLand
	{
		public AetherHub () : base()
		{
			ManaMode mode1 = new ManaMode ();
			mode1.activationCosts = new ManaMode.Cost[1];
			mode1.manaProduced = new ManaShard (0, 0, 0, 0, 0, 1, 0, 0, 0); //one color ... 

			ManaMode mode2 = new ManaMode ();
			mode2.activationCosts = new ManaMode.Cost[2];
			mode2.activationCosts[0] = ManaMode.Cost.TAP;
			mode2.activationCosts[1] = ManaMode.Cost.ONE_ENERGY;

            mode2.manaProduced = new ManaShard(0, 0, 0, 0, 0, 0, 0, 31, 1);

			ManaMode[] modeList = { mode1, mode2 };
			setManaModes (modeList);

			setCanManaTap (true);
		}

		public override void ETB(Player controller){
            base.ETB(controller);
            controller.NRG += 1;
        }

        /// <summary>
        /// Returns true for any color string, so color checks treat this land as able to supply
        /// every color.
        /// </summary>
        public override bool canEventuallyMakeColor(string color) {
			return true;
		}

	}
}
