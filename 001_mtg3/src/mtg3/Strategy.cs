/*
 * Declares a strategy interface with one scry operation taking a player and a count.
 */
namespace mtg3
{
    public interface Strategy
    {
        void scry(mtg2.Player p, int N);
    }
}
