/*
 * An artifact creature tagged Sink. It is cast for X equal to half the available CMC, pays 2X
 * generic and enters with X +1/+1 counters. Each counter is worth 1.7 rank multiples.
 */
using mtg2;
using mtg3.Infrastructure;

namespace mtg3
{
	public class WalkingBallista : mtg3.Generated_Card_Permanent_Artifact_ArtifactCard_Creature
	{
		private int castForX;
		
		public WalkingBallista() : base() {
			IsAs.Add("Sink");
		}
		public override double getMUOScore() {
			return p1p1Counters * 1.7 * getRankMultiplier();
		}

		public override bool wantToCast(int maxCMC)
		{
			if(maxCMC  >= 2) {
				// Integer halving: maxCMC 5 gives X 2, a cost of 4 generic and two counters.
				castForX = maxCMC / 2;
				return true;
			}
			castForX = 0;
			return false;
		}
		public override ManaShard getCost()
		{
			return new ManaShard { generic = (short)(castForX * 2) };
		}
		public override void ETB(Player controller) {
			base.ETB(controller);
			p1p1Counters = castForX;
		}
		public ManaShard getSinkCost() {
			return new ManaShard(0,0,0,0,0,0,4,0,0);
		}
		public void resolveSink(Game4Shard g) {
			// Each sink activation adds 1.7 rank multiples to the owner's Drops stat.
			owner.stats.Drops += 1.7 * getRankMultiplier();
		}
	}
}
