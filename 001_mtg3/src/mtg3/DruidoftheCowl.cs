/*
 * Creature with a fixed score of 1.8 times its rank multiplier, ignoring the base score.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class DruidoftheCowl : Generated_Card_Permanent_Creature_CreatureCard
	{
		public DruidoftheCowl () : base()
		{
		}

		public override double getMUOScore ()
		{
			return 1.8*getRankMultiplier();
		}
	}
}
