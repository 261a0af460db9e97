/*
 * Array helpers: AddedArray returns a new array with the item inserted and leaves the source as
 * is, while LastItem and GetRandomItem throw on an empty array.
 */
using UnityEngine;
using System.Collections.Generic;

public static class XArrayExtension
{
	public static T[] AddedArray<T>(this T[] thisArray, int index, T item)
	{
		List<T> list = new List<T>(thisArray);
		list.Insert(index, item);
		return list.ToArray();
	}

	public static T LastItem<T>(this T[] thisArray)
	{
		return thisArray[thisArray.Length - 1];
	}

	public static T GetRandomItem<T>(this T[] thisArray)
	{
		return thisArray[Random.Range(0, thisArray.Length)];
	}

	public static List<T> ToList<T>(this T[] thisArray)
	{
		return new List<T>(thisArray);
	}
}
