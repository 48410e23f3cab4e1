/*
 * Turns keyword text into ability flags on a card: each keyword found by case-insensitive
 * substring search in the effect text sets its flag, and effect is a wrapper that always reports
 * success.
 */
using System;

namespace mtg2.effects
{
	public class BuffDebuff
	{
		public static bool effect(Card c, System.String effect, bool reverse)
		{
			translateAbility(c, effect, reverse);
			return true;
		}
		public static void translateAbility(Card card, System.String effect, bool reverse)
		{
			// Forward sets a found keyword's flag to true; reverse sets it back to the value on
			// card.originalText, so a keyword printed on the card survives removal of a granted
			// one.
			bool forward = !reverse;
			Card original = card.originalText;
			if (effect.ToLower().Contains("flying"))
			{
				card.isFlyer = forward || original.isFlyer;
			}
			if (effect.ToLower().Contains("haste"))
			{
				card.hasHaste = forward || original.hasHaste;
			}
			if (effect.ToLower().Contains("defender"))
			{
				card.isDefender = forward || original.isDefender;
			}
			if (effect.ToLower().Contains("first strike"))
			{
				card.hasFirstStrike = forward || original.hasFirstStrike;
			}
			if (effect.ToLower().Contains("deathtouch"))
			{
				card.hasDeathTouch = forward || original.hasDeathTouch;
			}
			if (effect.ToLower().Contains("vigilance"))
			{
				card.hasVigilance = forward || original.hasVigilance;
			}
			if (effect.ToLower().Contains("reach"))
			{
				card.hasReach = forward || original.hasReach;
			}
			if (effect.ToLower().Contains("intimidate"))
			{
				card.hasIntimidate = forward || original.hasIntimidate;
			}
			if (effect.ToLower().Contains("skulk"))
			{
				card.hasSkulk = forward || original.hasSkulk;
			}
		}
	}
}
