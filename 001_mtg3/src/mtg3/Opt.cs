/*
 * Instant that scries one, then draws one, then moves itself to the graveyard.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class Opt : Generated_Card_Instant
	{
		public Opt () : base()
		{
		}

		public override void Resolve(mtg2.Game4Shard g){
			mtg2.Player controller = owner;
			// Scrying before the draw means the drawn card is whatever the strategy left on top.
			controller.strategy.scry(controller, 1);
			controller.hand.drawFrom(controller.library, 1);
			controller.grave.cards.Add (this);
		}

		/// <summary>
		/// Scores a small 0.09 times its rank multiplier.
		/// </summary>
		public override double getMUOScore(){
			return 0.09 * getRankMultiplier();
		}

	}
}
