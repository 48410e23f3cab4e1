/*
 * Fetch land that can't tap for mana and is treated as able to make any color.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class EvolvingWilds : Generated_Card_Permanent_Land_NonBasicLand
	{
		public EvolvingWilds () : base()
		{
			this.setCanManaTap(false);
		}

		/// <summary>
		/// Base ETB is not called, so the land goes to the graveyard instead of the board. Any
		/// basic land returned by getBasicLand is put on the board tapped; null means nothing
		/// happens.
		/// </summary>
		public override void ETB(Player controller){
			controller.grave.cards.Add(this);
			mtg2.Card bscLand = controller.getBasicLand();
			if(bscLand != null){
				controller.board.cards.Add (bscLand);
				bscLand.isTapped = true;
			}
		}

		public override bool canEventuallyMakeColor(string color){
			return true;
		}

		public override bool wouldEnterTapped(){
			return true;
		}

		public override bool wouldAlwaysEnterTapped(){
			return true;
		}
	}
}
