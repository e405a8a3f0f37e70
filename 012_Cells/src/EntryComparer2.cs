/*
 * Orders BoundedCounter objects by GetSize ascending, breaking ties by GetOffset ascending, and
 * returns 0 only when both values match; arguments of any other type fail the cast.
 */
using System.Collections;

internal sealed class EntryComparer2 : IComparer
{
	public int Compare(object x, object y)
	{
		BoundedCounter first = (BoundedCounter)x;
		BoundedCounter second = (BoundedCounter)y;
		if (first.GetSize() > second.GetSize())
		{
			return 1;
		}
		if (first.GetSize() == second.GetSize())
		{
			if (first.GetOffset() > second.GetOffset())
			{
				return 1;
			}
			if (first.GetOffset() == second.GetOffset())
			{
				return 0;
			}
			return -1;
		}
		return -1;
	}
}
