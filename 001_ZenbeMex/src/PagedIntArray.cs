/*
 * Stores one logical int array as pages of at most 1024 elements each. The indexer maps a flat
 * index onto a page and an offset within it.
 */
using System;

/// <summary>
/// Integer array stored in pages of 1024 elements.
/// </summary>
internal sealed class PagedIntArray
{
	private int[][] pages;

	private int length;

	internal PagedIntArray(int size)
	{
		if (size <= 0)
		{
			throw new ArgumentOutOfRangeException("Value must be positive.");
		}
		// Ceiling division: size 2500 gives 2 full pages with 452 left over, so 3 pages, and the
		// last one holds 452 elements.
		int pageCount = size / 1024;
		if (pageCount * 1024 < size)
		{
			pageCount++;
		}
		length = size;
		pages = new int[pageCount][];
		int i;
		for (i = 0; i < pageCount - 1; i++)
		{
			pages[i] = new int[1024];
		}
		int lastSize = size % 1024 > 0 ? (size % 1024) : 1024;
		lastSize = ((lastSize > 0) ? lastSize : 1024);
		pages[pageCount - 1] = new int[lastSize];
	}

	internal int GetLength()
	{
		return length;
	}

	internal int this[int index]
	{
		get
		{
			// index >> 10 picks the page and index & 0x3FF the offset, so index 2100 is page 2,
			// offset 52. A negative index or one past the length throws from the array access.
			int page = index >> 10;
			int offset = index & 0x3FF;
			return pages[page][offset];
		}
		set
		{
			int page = index >> 10;
			int offset = index & 0x3FF;
			pages[page][offset] = value;
		}
	}
}
