/*
 * Keeps SelectionState items for one CellStyle3, looked up by comparing Context3 with ==.
 * IndexOfItem finds the entry for a context or appends one.
 */
using System.Diagnostics;

using Aspose.Cells.GridDesktop;

sealed class Document5 : System.Collections.CollectionBase
{
	[TrackedAttribute]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CellStyle3 owner;

	internal Document5(CellStyle3 style)
	{
		owner = style;
	}

	internal CellStyle3 GetOwner()
	{
		return owner;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public SelectionState this[int index]
	{
		get
		{
			return (SelectionState)InnerList[index];
		}
	}

	/// <summary>
	/// Returns the first match, or null when no item has this context.
	/// </summary>
	public SelectionState FindItem(Context3 context)
	{
		for (int i = 0; i < Count; i++)
		{
			if (this[i].GetContext() == context)
				return this[i];
		}
		return null;
	}

	public int IndexOfItem(Context3 context)
	{
		for (int i = 0; i < Count; i++)
		{
			if (this[i].GetContext() == context)
				return i;
		}
		// A missing context gets a new item, so the returned index always points at a matching
		// entry.
		return AddItem(new SelectionState(this, context));
	}

	internal int AddItem(SelectionState item)
	{
		InnerList.Add(item);
		return Count - 1;
	}

	/// <summary>
	/// Appends copies owned by this collection without clearing existing items; each copy keeps the
	/// original's context before CopyFrom fills it.
	/// </summary>
	internal void CopyItems(Document5 source, CopyContext context)
	{
		for (int i = 0; i < source.Count; i++)
		{
			SelectionState original = source[i];
			SelectionState copy = new SelectionState(this, original.GetContext());
			copy.CopyFrom(original, context);
			InnerList.Add(copy);
		}
	}
}
