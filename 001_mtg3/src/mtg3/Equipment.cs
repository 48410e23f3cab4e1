/*
 * Abstract type requiring subclasses to implement Equip onto a target card.
 */
namespace mtg3
{
    public abstract class Equipment
    {
        public Equipment ()
        {
        }

		public abstract void Equip (mtg2.Game4Shard g, mtg2.Card target);
    }
}
