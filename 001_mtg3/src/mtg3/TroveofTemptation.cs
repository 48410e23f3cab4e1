/*
 * An enchantment that, on resolving, joins its owner's board and registers an end-of-turn action
 * that puts a treasure token into play. It scores two rank multiples.
 */
using mtg2;
using mtg3.Infrastructure;

namespace mtg3
{
	public class TroveofTemptation : mtg3.Generated_Card_Permanent_Enchantment
	{
		public TroveofTemptation() : base() {
		}

		public override void Resolve(Game4Shard g) {
			owner.board.cards.Add(this);
			// Reference comparison picks the end-of-turn list belonging to the owner's side of the
			// game.
			if((object)owner == (object)g.p1)
				g.p1EndOfTurnActions.Add(new DelayedAction(endOfTurnMethod));
			else
				g.p2EndOfTurnActions.Add(new DelayedAction(endOfTurnMethod));
		}

		public override double getMUOScore() {
			return 2*getRankMultiplier();
		}
		public bool endOfTurnMethod(Game4Shard g) {
			TreasureToken.putOneInPlay(owner);
			return false;
		}
	}
}
