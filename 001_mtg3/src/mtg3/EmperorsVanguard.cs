/*
 * Creature with no overrides; it behaves exactly as its generated base.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class EmperorsVanguard : Generated_Card_Permanent_Creature_CreatureCard
	{
		public EmperorsVanguard () : base()
		{
		}
	}
}
