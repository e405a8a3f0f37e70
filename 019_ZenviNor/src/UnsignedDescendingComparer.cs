/*
 * Orders unsigned integers from largest to smallest: Compare(1, 2) is positive, so 2 sorts first.
 */
using System.Collections.Generic;

internal sealed class UnsignedDescendingComparer : IComparer<uint>
	{
		public int Compare(uint x, uint y)
		{
			return y.CompareTo(x);
		}
	}
