/*
 * Equipment with no working equip yet; calling Equip throws.
 */
using System;
using mtg3;
using mtg2;
namespace mtg3
{
	public class PiratesCutlass : Generated_Card_Permanent_Artifact_ArtifactCard_Equipment
	{
		public PiratesCutlass () : base()
		{
		}

		public override void Equip(Game4Shard g,Card target){

			throw new Exception ("implement me");
		}

	}
}
