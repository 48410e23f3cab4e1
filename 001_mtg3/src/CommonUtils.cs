/*
 * Static helpers for listing enum values, abbreviating counts and shuffling lists in place.
 */
using System;
using System.Collections.Generic;

public static class CommonUtils
{
	public static IEnumerable<T> GetValues<T>() {
		return ((IEnumerable<T>)Enum.GetValues (typeof(T)));
	}

	/// <summary>
	/// Integer division truncates, so 1,999 gives "1K" and 2,500,000 gives "2M"; values under 1000,
	/// negatives included, come back as plain digits.
	/// </summary>
	public static string getShortCurrencyValue (int src)
	{
		string currentValueString = src + "";
		if (src >= 1000000000)
		{
			src /= 1000000000;
			currentValueString = src + "B";
		}
		else if (src >= 1000000)
		{
			src /= 1000000;
			currentValueString = src + "M";
		}
		else if (src >= 1000)
		{
			src /= 1000;
			currentValueString = src + "K";
		}

		return currentValueString;
	}

	public static void shuffle<T> (this IList<T> list){
		int n = list.Count;
		System.Random rnd = new System.Random();
		// Fisher–Yates: each pass swaps a random slot among the first n into position n-1, then
		// shrinks n.
		while (n > 1) {
            int k = (rnd.Next(0, n)) % n;
			n--;
			T value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}

} // CommonUtils
