/*
 * Lists embedded OLE objects whose creation and removal go through an owning shape collection.
 * Here, only AddItem, RemoveItem and the clear in DisposeAndClear change the list directly.
 */
using System;

internal sealed class ItemCollection10 : System.Collections.CollectionBase
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	private ShapeCollection2 shapes;

	internal ItemCollection10(ShapeCollection2 owner) : base()
	{
		shapes = owner;
	}

	/// <summary>
	/// Returns true at the first item reporting IsModified, and false for an empty list.
	/// </summary>
	internal bool NoneMatch()
	{
		System.Collections.IEnumerator enumerator = GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				if (((EmbeddedOleObject)enumerator.Current).IsModified())
				{
					return true;
				}
			}
		}
		finally
		{
			System.IDisposable disposable = enumerator as System.IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		return false;
	}

	/// <summary>
	/// Returns false at the first unmodified item, so an empty list gives true.
	/// </summary>
	internal bool AllMatch()
	{
		System.Collections.IEnumerator enumerator = GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				if (!((EmbeddedOleObject)enumerator.Current).IsModified())
				{
					return false;
				}
			}
		}
		finally
		{
			System.IDisposable disposable = enumerator as System.IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		return true;
	}

	/// <summary>
	/// The owner creates the object, and the result is Count - 1, the last index in this list after
	/// that call.
	/// </summary>
	public int CreateItem(int row, int column, int width, int height, byte[] data)
	{
		shapes.AddTextFromBytes(row, 0, column, 0, width, height, data);
		return Count - 1;
	}

	public int CreateNamedItem(int row, int column, int width, int height, byte[] data, string sourceFullName)
	{
		EmbeddedOleObject item = shapes.AddTextFromBytes(row, 0, column, 0, width, height, data);
		item.SetResolved(true);
		item.ChangeSourceFile(sourceFullName);
		item.SetReadOnly(true);
		return Count - 1;
	}

	[System.Runtime.CompilerServices.IndexerName("Item")]
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public EmbeddedOleObject this[int index]
	{
		get
		{
			return (EmbeddedOleObject)InnerList[index];
		}
	}

	/// <summary>
	/// Each item is first removed through the owner, and then the list is emptied in one step.
	/// </summary>
	public void DisposeAndClear()
	{
		for (int i = 0; i < Count; i++)
		{
			shapes.RemoveItem((CellData)this[i]);
		}
		InnerList.Clear();
	}

	/// <summary>
	/// Hands removal to the owner without touching the inner list here.
	/// </summary>
	public void RemoveItemAt(int index)
	{
		shapes.Remove((CellData)this[index]);
	}

	internal void AddItem(EmbeddedOleObject item)
	{
		InnerList.Add(item);
	}

	internal void RemoveItem(EmbeddedOleObject item)
	{
		InnerList.Remove(item);
	}
}
