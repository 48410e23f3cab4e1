/*
 * A creature tagged Cycler and scored 5.5 rank multiples. Cycling first takes a basic land from
 * the player, if one exists, puts it on the board tapped, then runs the base cycle.
 */
using mtg2;
using mtg3.Infrastructure;

namespace mtg3
{
	public class ShefetMonitor : Generated_Card_Permanent_Creature_CreatureCard {
		public ShefetMonitor() : base() {
			IsAs.Add("Cycler");
		}

		public override double getMUOScore() {
			return 5.5*getRankMultiplier();
		}

		public ManaShard getCycleCost() {
			return new ManaShard(0,1,0,0,0,0,3,0,0);
		}
		public override void cycle(Player player) {
			Card srcLand = player.getBasicLand();
			if(srcLand!=null) {
				player.board.cards.Add(srcLand);
				this.controller = player;
				srcLand.isTapped = true;
			}
			
			base.cycle(player);
		}
	}
}
