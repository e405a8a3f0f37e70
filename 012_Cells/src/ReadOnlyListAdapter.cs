/*
 * Wraps an IItemList as an ejc by holding the list reference and forwarding each member to it.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class ReadOnlyListAdapter : ejc
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly IItemList items;

	public ReadOnlyListAdapter(IItemList a)
	{
		items = a;
	}

	public override bool Contains(object a)
	{
		return items.Contains(a);
	}

	public override void CopyTo(Array a, int b)
	{
		items.CopyTo(a, b);
	}

	public override int Count => items.Count;

	public override IEnumerator GetEnumerator()
	{
		return items.GetEnumerator();
	}

	/// <summary>
	/// These two answers come from the wrapped list's GetIndex and IsEmpty, not from members of the
	/// same name.
	/// </summary>
	[SpecialName]
	public override bool IsFixedSize()
	{
		return items.GetIndex();
	}

	[SpecialName]
	public override bool IsReadOnly()
	{
		return items.IsEmpty();
	}

	public override bool IsSynchronized => items.IsSynchronized;

	public override object SyncRoot => items.SyncRoot;
}
