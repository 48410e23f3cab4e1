/*
 * Holds a virtual Resolve that does nothing until a subclass overrides it.
 */
namespace mtg3
{
	public class ArtifactCard
	{
		public ArtifactCard () : base ()
		{
		}

		public virtual void Resolve(mtg2.Game4Shard g)
		{

		}
	}
}
