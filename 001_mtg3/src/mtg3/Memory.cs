/*
 * Instant with a cost set in its constructor. On resolving it moves to the graveyard, and it
 * scores 3 times its rank multiplier.
 */
using System;
using mtg3;
using mtg2;
namespace mtg3
{
	public class Memory : Generated_Card_Instant
	{
		public Memory () : base()
		{
			this.cost = new ManaShard (0, 0, 0, 
				1, 0, 0, 3, 0, 0);
	
		}

		public override void Resolve(mtg2.Game4Shard g){
			owner.grave.cards.Add (this);
		}

		public override double getMUOScore(){
			return (3.0*getRankMultiplier());
		}


		/// <summary>
		/// The fixed 10 counts in CombustibleGearhulk's mill bonus whenever this card is milled.
		/// </summary>
		public override int realOffTheStackCMC(){
			return 10;
		}


	}
}
