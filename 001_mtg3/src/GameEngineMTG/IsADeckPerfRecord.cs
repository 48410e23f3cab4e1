/*
 * Declares an interface for deck performance records with an index, score and copy.
 */
namespace GameEngineMTG
{
    public interface IsADeckPerfRecord
    {
        int getIndex();
        void setIndex(int idx);
        double getScore();
        DeckPerfRecord getSafeCopy();
    }
}
