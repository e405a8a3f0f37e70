/*
 * Keeps CodeEmitter2 entries in a list sorted ascending by their arkh key. The indexer and
 * AddOrReplace insert entries at the sorted position. FindEntry can therefore stop early, and
 * MergeFrom can fold entries in by key.
 */
using System;
using System.Collections;

internal sealed class RowSource : CollectionBase
{
	[Tracked]
	private readonly AutoFilter source;

	internal RowSource(AutoFilter source)
	{
		this.source = source;
	}

	internal AutoFilter GetSource()
	{
		return source;
	}

	/// <summary>
	/// The index here is a list position, not a key.
	/// </summary>
	public void RemoveEntryAt(int index)
	{
		base.InnerList.RemoveAt(index);
	}

	public CodeEmitter2 GetEntryAt(int index)
	{
		return (CodeEmitter2)base.InnerList[index];
	}

	/// <summary>
	/// Get-or-create by key. A missing key gets a new entry, placed before the first larger key or
	/// at the end.
	/// </summary>
	public CodeEmitter2 this[int index]
	{
		get
		{
			for (int i = 0; i < base.InnerList.Count; i++)
			{
				CodeEmitter2 entry = (CodeEmitter2)base.InnerList[i];
				if (entry.arkh() == index)
				{
					return entry;
				}
				if (entry.arkh() > index)
				{
					CodeEmitter2 inserted = new CodeEmitter2(this, index);
					base.InnerList.Insert(i, inserted);
					return inserted;
				}
			}
			CodeEmitter2 added = new CodeEmitter2(this, index);
			base.InnerList.Add(added);
			return added;
		}
	}

	internal CodeEmitter2 FindEntry(int index)
	{
		for (int i = 0; i < base.InnerList.Count; i++)
		{
			CodeEmitter2 entry = (CodeEmitter2)base.InnerList[i];
			if (entry.arkh() == index)
			{
				return entry;
			}
			// Because the list is sorted, finding a larger key means the key is absent.
			if (entry.arkh() > index)
			{
				return null;
			}
		}
		return null;
	}

	/// <summary>
	/// Scans from the end. For example, with keys 2, 5, 9, adding 6 passes 9, finds 5 &lt; 6 and
	/// inserts at 2. An equal key is replaced in place. The return value is the resulting position.
	/// </summary>
	internal int AddOrReplace(CodeEmitter2 entry)
	{
		if (base.InnerList.Count == 0)
		{
			base.InnerList.Add(entry);
			return 0;
		}
		for (int num = base.InnerList.Count - 1; num >= 0; num--)
		{
			CodeEmitter2 current = (CodeEmitter2)base.InnerList[num];
			if (current.arkh() == entry.arkh())
			{
				base.InnerList[num] = entry;
				return num;
			}
			if (current.arkh() < entry.arkh())
			{
				if (num == base.InnerList.Count - 1)
				{
					base.InnerList.Add(entry);
				}
				else
				{
					base.InnerList.Insert(num + 1, entry);
				}
				return num + 1;
			}
		}
		base.InnerList.Insert(0, entry);
		return 0;
	}

	internal void MergeFrom(RowSource other)
	{
		if (other.InnerList == null || other.InnerList.Count == 0)
		{
			return;
		}
		IEnumerator enumerator = other.InnerList.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				CodeEmitter2 entry = (CodeEmitter2)enumerator.Current;
				// Gets or creates the matching entry by key and passes the other entry to its arkc
				// method.
				this[entry.arkh()].arkc(entry);
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}
}
