/*
 * Extension helpers over IDictionary.
 */
using System.Collections.Generic;

internal static class HashMapHelperClass
{
	/// <summary>
	/// Copies every entry into a new HashSet, so later dictionary changes don't show in the result.
	/// </summary>
	internal static HashSet<KeyValuePair<TKey, TValue>> SetOfKeyValuePairs<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
	{
		HashSet<KeyValuePair<TKey, TValue>> entries = new HashSet<KeyValuePair<TKey, TValue>>();
		foreach (KeyValuePair<TKey, TValue> keyValuePair in dictionary)
		{
			entries.Add(keyValuePair);
		}
		return entries;
	}

	internal static TValue GetValueOrNull<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
	{
		TValue value;
		// On a missing key TryGetValue leaves default(TValue): null for reference types, zero for
		// numbers.
		dictionary.TryGetValue(key, out value);
		return value;
	}
}
