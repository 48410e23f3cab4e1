/*
 * Sorcery that gives its owner two energy and tutors the first basic land from the library.
 */
namespace mtg3
{
	using mtg3;
    public class AttunewithAether : Generated_Card_Sorcery
    {
        public AttunewithAether()
        {

		}

        /// <summary>
        /// The loop records the land's index because a collection can't be modified inside foreach.
        /// The removal, hand add and shuffle happen after the loop, and the card itself always ends
        /// in the graveyard.
        /// </summary>
        public override void Resolve(mtg2.Game4Shard g)
        {
            owner.NRG += 2;

            mtg2.Player player = owner;

            mtg2.Card card = null;
            int i = 0;
            foreach (mtg2.Card xcard in player.library.cards)
            {

                if (xcard.IsA("BasicLand"))
                {
                    card = xcard;
                    break;
                }
                i++;

            }

            // With no basic land in the library, nothing moves; this card goes to the graveyard
            // either way.
            if (card != null)
            {

                player.library.cards.RemoveAt(i);
                player.hand.cards.Add(card);
                player.library.shuffle(1);
            }
            player.grave.cards.Add(this);





        }
		/// <summary>
		/// Scores zero for the optimizer regardless of game state.
		/// </summary>
		public override double getMUOScore(){
			return 0.0;
		}
    }
}
