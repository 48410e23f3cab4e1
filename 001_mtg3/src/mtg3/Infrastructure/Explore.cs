/*
 * Resolves explore for a card entering play. A land on top of the library goes to hand. Anything
 * else gives the card a +1/+1 counter and may be sent to the graveyard by a heuristic based on
 * land count.
 */
using mtg2;

namespace mtg3.Infrastructure
{
    public class Explore
    {
        public Explore()
        {
            
        }

        public static void explore_ETB(Player controller, Card card)
        {
            // An empty or null library still grants the counter.
            if (controller.library.cards == null || controller.library.cards.Count == 0)
            {
                card.p1p1Counters = card.p1p1Counters + 1;
                return;
            }
            //if the next card is a land, put it in hand
            if (controller.library.cards[0].isLand)
            {
                controller.hand.drawFrom(controller.library, 1);
            }
            //otherwise, look at the first card
            else
            {
                card.p1p1Counters = card.p1p1Counters + 1;
                int num_lands = 0;
                foreach (mtg2.Card c in controller.board.cards)
                {
                    if (c.isLand)
                    {
                        num_lands++;
                    }
                }
                foreach (mtg2.Card c in controller.hand.cards)
                {
                    if (c.isLand)
                    {
                        num_lands++;
                    }
                }
                int next_card_CMC = controller.library.cards[0].cost.CMC();
                if (controller.library.cards[0].cost.x > 0)
                {
                    next_card_CMC = 3;
                }
                // Mills the top card only when it costs more than the lands on the board and in
                // hand (X costs count as 3), and the deck's land ratio times (7 + myTurns) exceeds
                // the current land count by more than 0.5. Example: 17 lands in 40 cards with
                // myTurns 2 expects 3.825; with 3 lands held and a 4-CMC top card, 0.825 > 0.5, so
                // the card goes to the graveyard. The double cast prevents 17/40 from being
                // integer division.
                if (next_card_CMC > num_lands &&
                    (double)controller.actualDeck.numberLands / controller.actualDeck.cards.Count *
                    (7 + controller.myTurns) - num_lands > .5)
                {
                    controller.grave.drawFrom(controller.library, 1);
                }
            }


        }
    }
}
