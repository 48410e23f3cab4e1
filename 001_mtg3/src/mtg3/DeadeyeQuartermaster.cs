/*
 * Creature that, after entering the board, moves the first Equipment or Vehicle in its
 * controller's library to hand and then shuffles. Its optimizer score is halved.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class DeadeyeQuartermaster : Generated_Card_Permanent_Creature_CreatureCard
	{
		public DeadeyeQuartermaster () : base()
		{
		}

		//2/2 reduced to 1 because equipment specific
		public override double getMUOScore(){
			return 2.0*base.getMUOScore ()/4.0;
		}

		public override void ETB(Player controller){
			base.ETB (controller);
            //put on battlefield

            mtg2.Card card = null;
			int i = 0;
            // The index is tracked so the card can be removed after the loop, because foreach
            // forbids modifying the list while iterating. If no match exists, nothing moves and no
            // shuffle happens.
            foreach (mtg2.Card xcard in controller.library.cards)
            {

                if (xcard.IsA("Equipment") || xcard.IsA("Vehicle"))
                {
                    card = xcard;
                    break;
                }
                i++;
            }

            if (card != null)
            {
				controller.library.cards.RemoveAt(i);
				controller.hand.cards.Add(card);
				controller.library.shuffle(1);
			}
		}

	}
}
