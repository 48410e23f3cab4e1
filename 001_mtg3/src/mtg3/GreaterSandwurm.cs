/*
 * Creature tagged as a cycler, with its own cycle cost. Its optimizer score passes the base value
 * through unchanged.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class GreaterSandwurm : Generated_Card_Permanent_Creature_CreatureCard
	{
		public GreaterSandwurm () : base()
		{
			IsAs.Add ("Cycler");
		}

		public override double getMUOScore ()
		{
			return base.getMUOScore ();
		}

		public ManaShard getCycleCost(){
			return new ManaShard (0, 0, 0, 
				0, 0, 0, 2, 0, 0);
		}
	}
}
