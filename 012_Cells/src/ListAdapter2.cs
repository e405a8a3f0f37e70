/*
 * Presents an IList as a ReadOnlyList by forwarding each member to the wrapped list, so count,
 * contents and synchronization always reflect that list's current state.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class ListAdapter2 : ReadOnlyList
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly IList list;

	public ListAdapter2(IList a)
	{
		// Keeps the given reference rather than a copy; a null argument is stored as is and fails
		// at the first forwarded call.
		list = a;
	}

	public override bool Contains(object a)
	{
		return list.Contains(a);
	}

	public override void CopyTo(Array a, int b)
	{
		list.CopyTo(a, b);
	}

	public override int Count
	{
		get
		{
			return list.Count;
		}
	}

	public override IEnumerator GetEnumerator()
	{
		return list.GetEnumerator();
	}

	public override int IndexOf(object a)
	{
		return list.IndexOf(a);
	}

	public override bool IsFixedSize
	{
		get
		{
			return list.IsFixedSize;
		}
	}

	public override bool IsSynchronized
	{
		get
		{
			return list.IsSynchronized;
		}
	}

	public override object SyncRoot
	{
		get
		{
			return list.SyncRoot;
		}
	}

	protected override object GetElement(int a)
	{
		return list[a];
	}
}
