/*
 * Empty placeholder type with only a default constructor and no state.
 */
namespace mtg3
{
	using mtg3;
    public class Land
    {
        public Land ()
        {
        }
    }
}
