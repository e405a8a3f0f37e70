/*
 * Reports a stored count and returns DibHeader entries by list index.
 */
using System.Collections.Generic;

internal sealed class ItemList4
{
	private int count;

	private uint flags;

	private List<DibHeader> headers;

	public int Count()
	{
		return count;
	}

	public DibHeader GetItem(int index)
	{
		return headers[index];
	}
}
