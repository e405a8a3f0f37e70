/*
 * Enumerates only the items of a StyledText whose kind is ItemKind.Visible, skipping all the
 * others inside MoveNext.
 */
using System.Collections;
using System.Diagnostics;

internal sealed class VisibleItemEnumerator : IEnumerator
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private StyledText items;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int index = -1;

	public object Current => items[index];

	internal VisibleItemEnumerator(StyledText source)
	{
		items = source;
	}

	public bool MoveNext()
	{
		// Once past the end, index stays at Count, so later calls keep returning false until
		// Reset.
		index++;
		while (index < items.Count)
		{
			if (items[index].GetKind() == ItemKind.Visible)
			{
				return true;
			}
			index++;
		}
		return false;
	}

	public void Reset()
	{
		index = -1;
	}
}
