/*
 * Tracks named counters on one card and applies their power/toughness effect to it. Counters finds
 * or creates a SingleCounter by case-insensitive name, and SingleCounter changes its count and the
 * card's Power and Toughness by the amount times its per-counter values.
 */
using System;
using System.Collections.Generic;

namespace mtg2.effects
{
	public class Counters
	{
		public Card parent;
		public List<SingleCounter> counters = new List<SingleCounter>();
		public Counters(Card c)
		{
			parent = c;
		}
		
		/// <summary>
		/// Returns the counter's new total, not the change; the power and toughness arguments are
		/// used only when the name is new.
		/// </summary>
		public virtual int addSome(System.String name, int count, int power, int toughness)
		{
			int adjustment = 0;
			bool foundit = false;
			foreach (SingleCounter c in counters)
			{
				if (c.name.ToLower().Equals(name.ToLower()))
				{
					adjustment = c.addSome(count, parent);
					foundit = true;
					break;
				}
			}
			if (!foundit)
			{
				SingleCounter c = new SingleCounter(name, power, toughness);
				counters.Add(c);
				adjustment = c.addSome(count, parent);
			}
			
			return adjustment;
		}

		
		/// <summary>
		/// Returns how many were actually removed, or 0 for an unknown name; the counter is dropped
		/// once its count reaches 0, and the break right after stops the loop over the changed
		/// list.
		/// </summary>
		public virtual int removeSome(System.String name, int count, int power, int toughness)
		{
			int adjustment = 0;
			bool foundit = false;
			foreach (SingleCounter c in counters)
			{
				if (c.name.ToLower().Equals(name.ToLower()))
				{
					adjustment = c.removeSome(count, parent);
					foundit = true;
					if (c.count <= 0)
					{
						counters.Remove(c);
					}
					break;
				}
			}
			if (!foundit)
			{
				return 0;
			}
			return adjustment;
		}
	}

	public class SingleCounter
	{
		public System.String name;
		public int count;
		public int power;
		public int toughness;
		public SingleCounter(System.String nameIn, int powIn, int toughIn)
		{
			name = nameIn.ToLower();
			power = powIn;
			toughness = toughIn;
		}

		public virtual int addSome(int amount, Card c)
		{
			count += amount;
			c.Power = c.Power + (amount * power);
			c.Toughness = c.Toughness + (amount * toughness);
            return count;
		}

		public virtual int removeSome(int amount, Card c)
		{
			// Removal is clamped to the current count: with 2 counters worth +1/+1, removing 5
			// removes 2 and lowers the card by 2/2.
			if (amount > count)
			{
				amount = count;
			}
			count -= amount;
			c.Power = c.Power - (amount * power);
			c.Toughness = c.Toughness - (amount * toughness);
            return amount;
		}
	}
}
