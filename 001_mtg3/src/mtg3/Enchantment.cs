/*
 * mtg2 card subclass whose virtual Resolve does nothing by default.
 */
namespace mtg3
{
    public class Enchantment : mtg2.Card
    {
        public Enchantment ()
        {
        }

		public virtual void Resolve(mtg2.Game4Shard g){
		}
    }
}
