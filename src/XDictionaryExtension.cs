/*
 * Copies a dictionary's keys or values into new lists; GetRandomKey copies every key on each call
 * and throws when the dictionary is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public static class XDictionaryExtension
{
	public static List<TValue> ValuesToList<TKey, TValue>(this IDictionary<TKey, TValue> thisDictionary)
	{
		return new List<TValue>(thisDictionary.Values);
	}

	public static List<TKey> KeysToList<TKey, TValue>(this IDictionary<TKey, TValue> thisDictionary)
	{
		return new List<TKey>(thisDictionary.Keys);
	}

	public static TKey GetRandomKey<TKey, TValue>(this IDictionary<TKey, TValue> thisDictionary)
	{
		return thisDictionary.KeysToList().GetRandomItem();
	}
}
