using mtg2;
using System;
using mtg3.Infrastructure;

namespace mtg3
{
	/// <summary>
	/// Instant that on a coin flip acts as a dig-four-take-one; otherwise does nothing here.
	/// </summary>
	public class SupremeWill : Generated_Card_Instant
	{
		public bool resolved_as_cantrip;
		public SupremeWill() : base() {}

		public override void Resolve(Game4Shard g) {
			// Half of resolutions take the card branch; the flag records which one ran.
			if(Player.rnd.NextDouble() < 0.5) {
				Player me = owner;
				resolved_as_cantrip = true;
				// Fewer than four cards cannot fill the four-card look, so draw one instead.
				if(me.library.cards.Count < 4) {
					// if 3 or fewer cards are in the library, just draw one.
					me.hand.drawFrom(me.library,1);
					return;
				}
				// Counts producers in play plus at most one from hand, as one land drop.
				int SuppliedMana = me.getManaProducers().Count; // No energy yet
				foreach(mtg2.Card handCard in me.hand.cards) {
					if(handCard.getManaModes() != null) {
						SuppliedMana++; // If any card in hand can produce mana, add 1 to the count
						break;
					}
				}
				// Pick the card from the top 4 with the max CMC that I can still handle with my mana producers
				int maxCMC_so_far = me.library.cards[0].toCastCMC();
				int maxIndex = 0;
				for(int i=1;i<4;i++) {
					if(me.library.cards[i].toCastCMC() > maxCMC_so_far && me.library.cards[i].toCastCMC() <= SuppliedMana) {
						maxCMC_so_far = me.library.cards[i].cost.CMC();
						maxIndex = i;
					}
				}
				mtg2.Card pickedCard = me.library.cards[maxIndex];
				me.library.cards.RemoveAt(maxIndex);
				me.hand.cards.Add(pickedCard);
				// The other three go to the bottom in their old order.
				for(int i=0;i<3;i++) {
					mtg2.Card revealed = me.library.cards[0];
					me.library.cards.RemoveAt(0); // remove the top card
					me.library.cards.Add(revealed);  // and put it back.
				}
				return;
			} else {
				resolved_as_cantrip = false;
			}
		}

		public override double getMUOScore() {
			// A cantrip resolution scores nothing; only the other mode adds value.
			if(resolved_as_cantrip)
				return 0;
			return 25.0/30.0*getRankMultiplier();
		}

	}
}
