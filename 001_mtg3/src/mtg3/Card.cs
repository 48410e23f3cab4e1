/*
 * Abstract root for generated cards. It tags every instance as "Generated" and "Card", and both
 * moves throw until a subclass overrides them.
 */
using System;
using mtg3;

namespace mtg3
{
	/* Generic Class for a Card */
	public abstract class Card : mtg2.Card
	{
	
		/**
		 * Constructor
		 */
		public Card () : base ()
		{
			IsAs.Add ("Generated");
			IsAs.Add ("Card");
		}

		public virtual void moveToStack(){

            throw new Exception("implement me");

        }

        public virtual void moveToGraveyard()
        {
			throw new Exception ("implement me");
		}


	}
}
