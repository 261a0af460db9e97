using System.Collections.Generic;

// never answers equal, so a SortedList takes several items with the same key
public class XComparerFloatDescendingOrder : IComparer<float>
{
	public int Compare(float x, float y)
	{
		return x < y ? 1 : -1;
	}
}
