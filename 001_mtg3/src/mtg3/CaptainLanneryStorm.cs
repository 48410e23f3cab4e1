/*
 * Creature that, after entering the board, has a 52.5% chance of giving its owner a Treasure
 * token.
 */
using mtg3;
namespace mtg3
{
	public class CaptainLanneryStorm : Generated_Card_Permanent_Creature_CreatureCard {

        public CaptainLanneryStorm () : base()
		{
		}

		public override double getMUOScore ()
		{
			return base.getMUOScore ();
		}

		public override void ETB(mtg2.Player controller){
			base.ETB (controller);
			// Draws from the shared static Random in mtg2.Player.
			if(mtg2.Player.rnd.NextDouble() < 0.525){
				TreasureToken.putOneInPlay(owner);
			}

		}

	}
}
