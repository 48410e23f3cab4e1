/*
 * Holds a virtual Resolve that does nothing until a subclass overrides it.
 */
namespace mtg3
{
    public class CreatureCard
    {
        public CreatureCard ()
        {
        }

		public virtual void Resolve(mtg2.Game4Shard g){
		}
    }
}
