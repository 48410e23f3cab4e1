/*
 * A sorcery tagged Flashbacker. Resolving moves it to the graveyard and puts a basic land on the
 * board tapped, while flashback draws two cards. It scores zero and reports an off-the-stack CMC
 * of 9 to cover both halves.
 */
using mtg2;

namespace mtg3
{
	public class Spring : Generated_Card_Sorcery
	{
		public Spring() : base()
		{
			IsAs.Add("Flashbacker");
		}

		public override void Resolve(Game4Shard g) {
			Player me = owner;
			me.grave.cards.Add(this);
			Card srcLand = me.getBasicLand();
			if(srcLand != null) {
				me.board.cards.Add(srcLand);
				srcLand.isTapped = true;
			}
		}
		public ManaShard getFlashbackCost() {
			return new ManaShard(0,0,0,2,0,0,4,0,0);
		}

		public override double getMUOScore() {
			return 0;
		}
		public void resolveFlashback(Game4Shard g) {
			Player me = owner;
			me.hand.drawFrom(me.library,2); // Draw 2 off the flashback
		}

		public override int realOffTheStackCMC() {
			return 9; // Spell + flashback
		}
	}
}
