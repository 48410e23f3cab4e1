/*
 * Creature with a fixed score of 8 times its rank multiplier, ignoring the base score.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class Glorybringer : Generated_Card_Permanent_Creature_CreatureCard
	{
		public Glorybringer () : base()
		{
		}

		public override double getMUOScore ()
		{
			return 8.0 * getRankMultiplier();
		}

	}
}
