/*
 * A token artifact that makes mana by tapping and sacrificing itself, plus a helper that places
 * one on a player's board.
 */
using mtg2;

namespace mtg3
{
    public class TreasureToken : Generated_Permanent_Artifact
    {
        public TreasureToken(): base()
        {
            base.name = "Treasure Token";
            base.IsAs.Add("Token");
            ManaMode m1 = new ManaMode();
            m1.activationCosts = new ManaMode.Cost[] { ManaMode.Cost.TAP, ManaMode.Cost.SACRIFICE };
            m1.manaProduced = new ManaShard(0, 0, 0, 0, 0, 0, 0, 31, 1);
            setManaMode(m1);
            setCanManaTap(true);
        }

        public static void putOneInPlay(Player p)
        {
            TreasureToken t1 = new TreasureToken();
            t1.owner = p;
            t1.controller = p;
            // The token is added straight to the board list, and ETB is not called here.
            p.board.cards.Add(t1);
        }
    }
}
