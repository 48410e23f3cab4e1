/*
 * A land that enters tapped once its owner already has three or more lands on the board.
 */
using mtg2;

namespace mtg3.Infrastructure
{
    public class Fastland : Generated_Card_Permanent_Land_NonBasicLand
    {

        public Fastland()
        {
            IsAs.Add("Fastland");
        }
        public override bool wouldEnterTapped()
        {
            int numLands = 0;
            // Counting stops at three, since only that threshold matters.
            for (int count = owner.board.cards.Count, i = 0; i < count && numLands < 3; i++)
            {
                if (owner.board.cards[i].isLand)
                {
                    numLands++;
                }
            }
            if (numLands >= 3)
            {
                return true;
            }
            return false;
        }

        public override void ETB(Player controller)
        {
            // Lands are counted before base.ETB runs, using the same threshold as
            // wouldEnterTapped.
            int numLands = 0;
            foreach (mtg2.Card c in owner.board.cards)
            {
                if (c.isLand)
                {
                    numLands++;
                }
            }
            base.ETB(controller);
            if (numLands >= 3)
            {
                this.isTapped = true;
            }
        }

    }
}
