/*
 * Artifact creature whose resolution is modeled as a coin flip between drawing three cards and
 * milling three. The milled cards' CMC feeds a one-shot bonus in the optimizer score.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class CombustibleGearhulk : Generated_Card_Permanent_Artifact_ArtifactCard_Creature_CreatureCard {
		public double resolve_score;
		public CombustibleGearhulk () : base()
		{
		}


		public override void Resolve(Game4Shard g){
            controller = owner;
            // Heads draws three and leaves no bonus. Tails mills up to three cards, stopping early
            // if the library runs out, and sums each top card's realOffTheStackCMC.
            if(mtg2.Player.rnd.NextDouble() < 0.5){
                //hax! ... its just = draw 3 cards
                controller.hand.drawFrom(controller.library, 3);
				resolve_score = 0.0;
            }else{
                resolve_score = 0.0;
				for(int i=0;i<3;i++){
					if (controller.library.cards.Count == 0)
						break;
					// This reads owner's library, which is the library controller points to
					// because controller was set to owner above.
					mtg2.Card removed_card = this.owner.library.cards[0];
					resolve_score += removed_card.realOffTheStackCMC ();
                    controller.grave.drawFrom(controller.library, 1);
				}
            }

		}

        public override double getMUOScore ()
		{
			
			// The bonus counts once: milled CMCs 2, 3 and 4 sum to 9, giving 6 × multiplier + 3.
			// Then resolve_score is reset, so later calls return only 6 × multiplier.
			double score = 6.0*getRankMultiplier() + (resolve_score / 3.0);
			resolve_score = 0.0;
			return score;
		}
	}
}
