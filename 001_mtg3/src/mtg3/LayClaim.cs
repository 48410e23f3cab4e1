/*
 * Enchantment tagged as a cycler, with its own cycle cost. Its score passes the base value through
 * unchanged.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	using mtg2;
	public class LayClaim : Generated_Card_Permanent_Enchantment
	{
		public LayClaim () : base()
		{
			IsAs.Add ("Cycler");
		}

		public ManaShard getCycleCost(){
			return new ManaShard (0, 0, 0, 
				0, 0, 0, 2, 0, 0);
		}
		public override double getMUOScore(){
			return base.getMUOScore ();
		}
	}
}
