/*
 * Abstract type requiring subclasses to implement Resolve.
 */
namespace mtg3
{
    public abstract class Sorcery
    {
        public Sorcery ()
        {
        }

		public abstract void Resolve(mtg2.Game4Shard g);

	}
}
