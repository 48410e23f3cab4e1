/*
 * A creature whose single mana mode costs a tap plus one energy. It gives its controller two
 * energy on entering.
 */
using mtg2;

namespace mtg3
{
	public class ServantoftheConduit : Generated_Card_Permanent_Creature_CreatureCard
	{
		public ServantoftheConduit() : base() {
			ManaMode Tap2Energy1Mana = new ManaMode();
			Tap2Energy1Mana.activationCosts = new ManaMode.Cost[]{ManaMode.Cost.TAP,ManaMode.Cost.ONE_ENERGY};
			Tap2Energy1Mana.manaProduced = new ManaShard(0,0,0,0,0,0,0,31,1);
			setManaMode(Tap2Energy1Mana);
		}
		public override void ETB(Player controller) {
			base.ETB(controller);
			controller.NRG += 2; // etb:  create 2 energy
		}
		/// <summary>
		/// Tapping for mana needs no summoning sickness, a controller, and at least one energy to
		/// pay the mode's energy cost.
		/// </summary>
		public override bool canTapForMana() {
			if ((hasSummoningSickness == false) && controller != null && controller.NRG > 0) {
				return true;
			} else {
				return false;
			}
		}
	}
}
