/*
 * Pairs a boolean with an integer in two public mutable fields.
 */
namespace mtg2.stats
{
	public class BooleanINT
	{
		public bool b;
        public int i;
        public BooleanINT(bool b, int i)
		{
			this.b = b;
			this.i = i;
		}
	}
}
