/*
 * A creature with no special effects, scored at 7.5 rank multiples.
 */
using mtg2;

namespace mtg3
{
	public class RegisaurAlpha : Generated_Card_Permanent_Creature_CreatureCard
	{
		public RegisaurAlpha() : base() {}
		public override double getMUOScore() {
			return 7.5*getRankMultiplier();
		}
	}
}
