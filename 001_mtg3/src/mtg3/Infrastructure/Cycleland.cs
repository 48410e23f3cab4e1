/*
 * A land that always enters tapped and carries a cycle cost, together with a rule based on the
 * hand for deciding whether to cycle it.
 */
using mtg2;


namespace mtg3.Infrastructure
{
    //A class for lands that have CycleCosts
    public class Cycleland : Generated_Card_Permanent_Land_NonBasicLand
    {
        protected ManaShard cycleCost;

        public Cycleland()
        {
            IsAs.Add("Cycler");
            IsAs.Add("Cycleland");
        }

        public ManaShard getCycleCost()
        {
            return cycleCost;
        }

        public override void ETB(Player controller)
        {
            base.ETB(controller);
            this.isTapped = true;
        }

        public override bool wouldEnterTapped()
        {
            return true;
        }

        public override bool wouldAlwaysEnterTapped()
        {
            return true;
        }

        public override bool wantToCycle()
        {
            // Cycles if the hand holds two or more lands, counting this card when it is in hand.
            // Otherwise it cycles when cards with mana modes, in hand and on the board, outnumber
            // the highest CMC in hand. totalMax starts at -1, so a hand with no costed cards
            // always cycles. Example: 4 mana-mode cards against a top CMC of 4 gives 4 > 4, which
            // is false, so the card is kept.
            int totalMax = -1;
            int numMana = 0;
            int numLands = 0;
            foreach (mtg2.Card c in owner.hand.cards)
            {
                if (c.getManaModes() != null)
                {
                    numMana++;
                }
                if (c.cost != null)
                {
                    if (c.cost.CMC() > totalMax)
                    {
                        totalMax = c.cost.CMC();
                    }
                }
                if (c.isLand)
                {
                    numLands++;
                }
            }
            if (numLands >= 2)
            {
                return true;
            }
            foreach (mtg2.Card c in owner.board.cards)
            {
                if (c.getManaModes() != null)
                {
                    numMana++;
                }
            }
            if (numMana > totalMax)
            {
                return true;
            }
            return false;
        }
    }
}
