using System;
using mtg2;

namespace mtg3
{
	/**
	 * @class Generated_Card_Permanent
	 */
	public class Generated_Card_Permanent : Card
	{
		/** Constructs a generic Generated_Card_Permanent
		*/
		public Generated_Card_Permanent() : base() {
			IsAs.Add("Permanent"); // default
		}
		
      /**
         * @fn puts this permanent into play under the control of a player
         */
		public virtual void ETB(Player controller) {
			// Adds to the board and sets the controller; subclasses call this first, then apply
			// effects.
			controller.board.cards.Add(this);
			this.controller = controller;
		}
		/**
         * @fn This permanent goes to the graveyard
         */
		public override void moveToGraveyard() {
			// Leaving play is not modelled yet and throws.
			throw new Exception("implement me");
		}		
	}
}
