/*
 * Declares a delegate that takes a Game4Shard and returns a bool.
 */
using mtg3;
using mtg2;

namespace mtg3
{

    public delegate bool DelayedAction(Game4Shard g);
}
