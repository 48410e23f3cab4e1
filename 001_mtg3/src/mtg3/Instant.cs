/*
 * Abstract type requiring subclasses to implement Resolve.
 */
namespace mtg3
{
    public abstract class Instant
    {
        public Instant ()
        {
        }

		public abstract void Resolve(mtg2.Game4Shard g);
	}
}
