/*
 * Instant tagged as a cycler, with its own cycle cost. On resolving, it only moves itself to the
 * graveyard.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class Censor : Generated_Card_Instant
	{
		public Censor () : base()
		{
			IsAs.Add ("Cycler");
		}

		public override void Resolve(mtg2.Game4Shard g){
			owner.grave.cards.Add(this);
		}

		public ManaShard getCycleCost(){
			return new ManaShard (0, 0, 0, 
				1, 0, 0, 0, 0, 0);
		}

		/// <summary>
		/// Scores 75% of the base value; a base of 4 gives 3.
		/// </summary>
		public override double getMUOScore(){
			return 0.75*base.getMUOScore ();
		}
	}
}
