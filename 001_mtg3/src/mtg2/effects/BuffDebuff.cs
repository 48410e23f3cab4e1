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
			bool forward = !reverse;
			Card temp = card.originalText;
			if (effect.ToLower().Contains("flying"))
			{
				card.isFlyer = forward || temp.isFlyer;
			}
			if (effect.ToLower().Contains("haste"))
			{
				card.hasHaste = forward || temp.hasHaste;
			}
			if (effect.ToLower().Contains("defender"))
			{
				card.isDefender = forward || temp.isDefender;
			}
			if (effect.ToLower().Contains("first strike"))
			{
				card.hasFirstStrike = forward || temp.hasFirstStrike;
			}
			if (effect.ToLower().Contains("deathtouch"))
			{
				card.hasDeathTouch = forward || temp.hasDeathTouch;
			}
			if (effect.ToLower().Contains("vigilance"))
			{
				card.hasVigilance = forward || temp.hasVigilance;
			}
			if (effect.ToLower().Contains("reach"))
			{
				card.hasReach = forward || temp.hasReach;
			}
			if (effect.ToLower().Contains("intimidate"))
			{
				card.hasIntimidate = forward || temp.hasIntimidate;
			}
			if (effect.ToLower().Contains("skulk"))
			{
				card.hasSkulk = forward || temp.hasSkulk;
			}
		}
	}
}
