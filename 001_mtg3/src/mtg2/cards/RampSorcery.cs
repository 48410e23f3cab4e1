/*
 * A sorcery flagged isRamp for numberLands lands, with rampComesTapped set and rampGoesToHand
 * cleared.
 */
namespace mtg2.cards
{
	public class RampSorcery:Card
	{
		public RampSorcery(int numberLands, int casting)
		{
			this.name = "Basic Ramp";
			this.isSorcery = true;
			base.isRamp = true;
			numberRampLands = numberLands;
			rampComesTapped = true;
			rampGoesToHand = false;
			// A casting value of 4 passes 3 as the seventh argument.
			cost = new ManaShard(0,1,0,0,0,0,(short)(casting-1),0,0);
			Nick = "Ramp" + numberLands;
		}
	}
}
