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
			controller = owner;
			double rdm_double = mtg2.Player.rnd.NextDouble();
			// Gains one energy only on a 20% roll.
			if(rdm_double < 0.2){
				controller.NRG += 1;
			}
		}
	}
}
