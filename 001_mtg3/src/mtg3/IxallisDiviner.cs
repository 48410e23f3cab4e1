/*
 * Creature that explores once on entering play and is scored from the resulting +1/+1 counter
 * state.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	using mtg3.Infrastructure;

    public class IxallisDiviner : Generated_Card_Permanent_Creature_CreatureCard
    {
        public IxallisDiviner() : base()
        {
        }

        public override void ETB(mtg2.Player controller)
        {
            base.ETB(controller);
            //put on battlefield
            mtg3.Infrastructure.Explore.explore_ETB(controller, this);
        }

        public override double getMUOScore()
        {
            // Without a counter it scores a quarter of base; with one it scores three quarters. A
            // base of 4 gives 1 or 3.
            if (p1p1Counters <= 0)
            {
                return 0.5 * base.getMUOScore() / 2.0;
            }
            else
            {
                return 1.5 * base.getMUOScore() / 2.0;
            }

        }

    }
}
