/*
 * A creature with no special effects, scored at 3.75 rank multiples.
 */
using mtg2;
using mtg3.Infrastructure;

namespace mtg3
{
	public class WhirlerVirtuoso : Generated_Card_Permanent_Creature_CreatureCard
	{
		public WhirlerVirtuoso() : base()
		{
		}

		public override double getMUOScore() {
			return 3.75*getRankMultiplier();
		}
	}
}
