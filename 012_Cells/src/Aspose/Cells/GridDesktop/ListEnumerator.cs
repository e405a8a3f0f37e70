/*
 * Enumerates an ArrayList by index under the IEnumerator contract: the position starts before the
 * first item, MoveNext advances it, and Reset returns to the start.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop;

internal sealed class ListEnumerator : IEnumerator
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ArrayList items;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int position = -1;

	public ListEnumerator(ArrayList items)
	{
		this.items = items;
	}

	public bool MoveNext()
	{
		position++;
		return position < items.Count;
	}

	public void Reset()
	{
		position = -1;
	}

	public object Current
	{
		get
		{
			try
			{
				return items[position];
			}
			catch (ArgumentOutOfRangeException)
			{
				// Reading Current before MoveNext or past the end hits an out-of-range index,
				// which is reported as InvalidOperationException, as the contract requires.
				throw new InvalidOperationException();
			}
		}
	}
}
