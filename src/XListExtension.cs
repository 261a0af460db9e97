/*
 * List helpers for both ends, de-duplicated and bulk adds and removes, copies in the same,
 * reversed or shuffled order, and random picks; the Clone methods return new lists, and the others
 * work on the list itself.
 */
using UnityEngine;
using System.Collections.Generic;

public static class XListExtension
{
	/// <summary>
	/// Like LastItem and both removers, this throws ArgumentOutOfRangeException on an empty list.
	/// </summary>
	public static T FirstItem<T>(this List<T> thisList)
	{
		return thisList[0];
	}

	public static T LastItem<T>(this List<T> thisList)
	{
		return thisList[thisList.Count - 1];
	}

	public static void RemoveFirstItem<T>(this List<T> thisList)
	{
		thisList.RemoveAt(0);
	}

	public static void RemoveLastItem<T>(this List<T> thisList)
	{
		thisList.RemoveAt(thisList.Count - 1);
	}

	public static void AddIfDoesNotContain<T>(this List<T> thisList, T item)
	{
		if (!thisList.Contains(item))
		{
			thisList.Add(item);
		}
	}

	/// <summary>
	/// Repeats within itemList are added only once too, since each check sees the items added
	/// before it.
	/// </summary>
	public static void AddIfDoesNotContain<T>(this List<T> thisList, List<T> itemList)
	{
		foreach (T item in itemList)
		{
			thisList.AddIfDoesNotContain(item);
		}
	}

	public static void Add<T>(this List<T> thisList, params List<T>[] itemListArray)
	{
		foreach (List<T> itemList in itemListArray)
		{
			thisList.AddRange(itemList);
		}
	}

	/// <summary>
	/// List.Remove drops only the first equal item, so each entry removes one occurrence, and
	/// entries that are absent are skipped.
	/// </summary>
	public static void Remove<T>(this List<T> thisList, List<T> itemList)
	{
		foreach (T item in itemList)
		{
			thisList.Remove(item);
		}
	}

	public static void AddAtBeginPosition<T>(this List<T> thisList, T item)
	{
		thisList.Insert(0, item);
	}

	public static T AddEmptyData<T>(this List<T> thisList) where T : new()
	{
		T item = new T();
		thisList.Add(item);
		return item;
	}

	public static List<T> Clone<T>(this List<T> thisList)
	{
		return new List<T>(thisList);
	}

	public static List<T> CloneReversed<T>(this List<T> thisList)
	{
		List<T> clone = new List<T>(thisList);
		clone.Reverse();
		return clone;
	}

	/// <summary>
	/// Draws from the shrinking copy so each order is equally likely: from [a,b,c], drawing index 1
	/// takes b and leaves [a,c].
	/// </summary>
	public static List<T> CloneRandomlyArranged<T>(this List<T> thisList)
	{
		List<T> remaining = new List<T>(thisList);
		List<T> clone = new List<T>();
		while (remaining.Count > 0)
		{
			int index = Random.Range(0, remaining.Count);
			clone.Add(remaining[index]);
			remaining.RemoveAt(index);
		}
		return clone;
	}

	public static T GetRandomItem<T>(this List<T> thisList)
	{
		return thisList[Random.Range(0, thisList.Count)];
	}
}
