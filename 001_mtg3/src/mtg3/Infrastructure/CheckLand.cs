/*
 * A land that enters tapped unless its controller's board already holds a card tagged with one of
 * two types, which come from the protected fields type1 and type2.
 */
using mtg2;

namespace mtg3.Infrastructure
{
    public class Checkland : Generated_Card_Permanent_Land_NonBasicLand
    {
        protected string type1, type2;

        public Checkland()
        {
            IsAs.Add("Checkland");
        }



        public override bool wouldEnterTapped()
        {
            bool yesCheck = false;
            foreach (mtg2.Card c in controller.board.cards)
            {
                if (c.IsA(type1) || c.IsA(type2))
                {
                    yesCheck = true;
                    break;
                }
            }
            if (!yesCheck)
            {
                return true;
            }
            return false;
        }

        public override void ETB(Player controller)
        {
            // The board is checked before base.ETB runs and the tap is applied after it, so the
            // outcome reflects the board as it was before base ETB handling.
            bool yesCheck = false;
            foreach (mtg2.Card c in controller.board.cards)
            {
                if (c.IsA(type1) || c.IsA(type2))
                {
                    yesCheck = true;
                    break;
                }
            }
            base.ETB(controller);
            if (!yesCheck)
            {
                this.isTapped = true;
            }
        }

    }
}
