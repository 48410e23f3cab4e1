/*
 * Instant that gives its owner one Treasure token on resolving.
 */
using mtg3;
namespace mtg3
{
	public class DepthsofDesire : Generated_Card_Instant
	{
		public DepthsofDesire () : base()
		{
		}

		public override void Resolve(mtg2.Game4Shard g){
			TreasureToken.putOneInPlay(owner);
		}

		/// <summary>
		/// Scores 5/12 of the base value; a base of 12 gives 5.
		/// </summary>
		public override double getMUOScore(){
			return 5.0/12.0*base.getMUOScore();
		}
	}
}
