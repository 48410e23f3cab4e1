/*
 * An equipment card built on the artifact equipment base, adding no effect of its own here.
 */
using mtg2;
using System;
namespace mtg3
{
	public class PryingBlade : mtg3.Generated_Card_Permanent_Artifact_ArtifactCard_Equipment
	{
		public PryingBlade() : base() {
		}

		public override void Equip(Game4Shard g, Card target)
		{
			throw new System.Exception("implement me");
		}

	}
}
