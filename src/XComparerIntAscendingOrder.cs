using System.Collections.Generic;

// never answers equal, so a SortedList takes several items with the same key
public class XComparerIntAscendingOrder : IComparer<int>
{
	public int Compare(int x, int y)
	{
		return x > y ? 1 : -1;
	}
}
