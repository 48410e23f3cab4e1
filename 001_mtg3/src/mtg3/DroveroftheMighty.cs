/*
 * Creature scored at 1.01/3 of its base value; a base of 3 gives 1.01.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class DroveroftheMighty : Generated_Card_Permanent_Creature_CreatureCard
	{
		public DroveroftheMighty () : base()
		{
		}

		public override double getMUOScore ()
		{
            return 1.01 * base.getMUOScore() / 3.0;
        }
	}
}
