using System;
using mtg2;

namespace mtg3
{
	/// <summary>
	/// Strategy that reorders the library top to steer land draws toward a target count.
	/// </summary>
	public class ManaUserOptimizerStrategy : Strategy
	{
		public ManaUserOptimizerStrategy()
		{
		}
		/// <summary>
		/// Keeps or bottoms each of the top N cards based on whether lands are short or plentiful.
		/// </summary>
		public void scry(Player p,int N) {
			if(p.library.cards.Count <= 1)
				return;
			// Target lands grow with turns: turn 0 gives 7.5*17.5/40, about 3.3.
			double idealLand = (7.5 + p.myTurns)*17.5 / 40.0;
				
			double landsAvailable = 0;
			foreach( mtg2.Card c in p.board.cards) {
				if(c.isLand)
					landsAvailable++;
			}
			foreach( mtg2.Card c in p.hand.cards) {
				if(c.isLand)
					landsAvailable++;
			}
			// top is the first card not yet looked at, past the kept ones; N must not exceed
			// library size.
			int top = 0;
			for(int i=0;i<N;i++) {
				mtg2.Card c = p.library.cards[top];
				if(c.isLand) {
					landsAvailable++;
					// A land is bottomed once lands exceed target; a spell is bottomed while lands
					// are short.
					if(landsAvailable > idealLand) {
						p.library.cards.RemoveAt(top);
						p.library.cards.Add(c);
					} else {
						top++;
					}
				} else if(landsAvailable < idealLand) {
					p.library.cards.RemoveAt(top);
					p.library.cards.Add(c);
				} else {
					top++;
				}
			}
		}
	}
}
