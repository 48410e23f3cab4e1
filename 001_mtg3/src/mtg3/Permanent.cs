/*
 * Base for generated permanents: it adds "Generated" and "Permanent" tags, and its ETB puts the
 * card on the controller's board.
 */
using System;

namespace mtg3
{
	public class Permanent : mtg2.Card
	{
		public Permanent () : base ()
		{
			IsAs.Add ("Generated");
			IsAs.Add ("Permanent");
		}

        /// <summary>
        /// Overrides call this first so the card is on the board before their own effects run.
        /// </summary>
        public virtual void ETB(mtg2.Player controller){
			controller.board.cards.Add (this);
		}

        public virtual void moveToGraveyard(){
			throw new Exception ("implement me");

		}
    }
}
