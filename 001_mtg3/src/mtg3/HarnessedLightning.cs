/*
 * Instant whose resolution gives its owner one energy with 20% probability.
 */
using mtg3;
using mtg2;
namespace mtg3
{
	public class HarnessedLightning : Generated_Card_Instant
	{
		public HarnessedLightning () : base()
		{
		}

		public override void Resolve(Game4Shard g){
			// controller is set to owner first so the energy goes to the owner.
			controller = owner;
			if(mtg2.Player.rnd.NextDouble() < 0.2){
				controller.NRG += 1;
			}
		}
	}
}
