/*
 * Sorcery that draws two, gives its owner a Treasure token, then moves itself to the graveyard.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class PiratesPrize : Generated_Card_Sorcery
	{
		public PiratesPrize () : base()
		{
		}

		public override void Resolve(mtg2.Game4Shard g){

			mtg2.Player controller = owner;
			controller.hand.drawFrom(controller.library, 2);
            TreasureToken.putOneInPlay(owner);
			controller.grave.cards.Add (this);

		}

		/// <summary>
		/// Scores zero for the optimizer regardless of game state.
		/// </summary>
		public override double getMUOScore(){
			return 0.0;
		}

	}
}
