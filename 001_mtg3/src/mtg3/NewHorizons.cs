/*
 * Enchantment whose score depends on whether its owner has a creature on the board.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class NewHorizons : Generated_Card_Permanent_Enchantment
	{
		public NewHorizons () : base()
		{

		}

		public override double getMUOScore()
		{
			bool hasCreature = false;
			// Scanning stops at the first creature found. The score is 1 × rank multiplier if any
			// creature is found, and 0 on a board with none.
			foreach (mtg2.Card xcard in this.owner.board.cards) {
				if (xcard.isCreature) {
					hasCreature = true;
					break;
				}
			}
			if (hasCreature) {
				return 1.0*getRankMultiplier();
			} else {
				return 0.0;
			}
		}
	}
}
