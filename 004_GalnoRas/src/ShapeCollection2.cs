/*
 * Abstract comparison node that is also a non-generic ICollection of ParagraphStyleBase items.
 * Items are read by index, copied out as an array, or enumerated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal abstract class ShapeCollection2 : ComparisonNode3, ICollection, IEnumerable
{
	/// <summary>
	/// IndexerName sets the indexer's metadata name to Item, and DebuggerBrowsable hides it from
	/// debugger views.
	/// </summary>
	[IndexerName("Item")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal abstract ParagraphStyleBase this[int index]
	{
		get;
	}

	internal abstract ParagraphStyleBase[] ToArray();

	public abstract IEnumerator GetEnumerator();

	public abstract void CopyTo(Array array, int index);

	public abstract int Count
	{
		get;
	}

	public abstract object SyncRoot
	{
		get;
	}

	public abstract bool IsSynchronized
	{
		get;
	}
}
