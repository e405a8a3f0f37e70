/*
 * Wraps an ElementSpec so items sort by its avun() value, and carries an index that stays -1 until
 * Index(int) sets it.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class PriorityItem : System.IComparable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int index;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	private ElementSpec source;

	internal PriorityItem(ElementSpec source)
	{
        this.source = source;
		index = -1;
	}

	internal int Index()
	{
		return index;
	}

	internal void Index(int value)
	{
		index = value;
	}

	internal ElementSpec Source()
	{
		return source;
	}

	internal int Priority()
	{
		return source.avun();
	}

	/// <summary>
	/// Orders by ascending priority; a null argument sorts after this item.
	/// </summary>
	public int CompareTo(object obj)
	{
		if (obj == null)
		{
			return -1;
		}
		PriorityItem other = (PriorityItem)obj;
		if (Priority() == other.Priority())
		{
			return 0;
		}
		if (Priority() > other.Priority())
		{
			return 1;
		}
		return -1;
	}
}
