/*
 * Creature with a fixed score of 1.75 times its rank multiplier.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class NarnamRenegade : Generated_Card_Permanent_Creature_CreatureCard
	{
		public NarnamRenegade () : base()
		{
		}

		public override double getMUOScore ()
		{
			return 1.75*getRankMultiplier();
		}
	}
}
