/*
 * Abstract list of NoteItem entries found by case-insensitive name, scanning from the end so the
 * last item with a given name wins. Removing an item also drops one summary item, the last one
 * whose item id equals the removed item's raw flags.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal abstract class ItemCollection16 : CollectionBase
{
	[IndexerName("Item")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public virtual NoteItem this[string name]
	{
		get
		{
			// A name failing HasText throws here, while an unknown name returns null.
			if (!ValueHelpers.HasText(name))
			{
				throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187851637));
			}
			for (int i = Count - 1; i > -1; i--)
			{
				if (StringHelpers.EqualsIgnoreCase(((NoteItem)InnerList[i]).GetName(), name))
				{
					return (NoteItem)InnerList[i];
				}
			}
			return null;
		}
	}

	public NoteItem GetItemAt(int index)
	{
		return (NoteItem)InnerList[index];
	}

	internal NoteItem CreateAndAppend(ChunkKind kind, int index, string name, object value, bool flag)
	{
		NoteItem item = new NoteItem(this, kind, index, name, value, flag);
		AppendItem(item);
		return item;
	}

	internal NoteItem AppendItem(NoteItem item)
	{
		// There is no duplicate check, so a later item with the same name hides earlier ones from
		// lookups.
		InnerList.Add(item);
		return item;
	}

	public bool ContainsName(string name)
	{
		return IndexOfName(name) != -1;
	}

	public int IndexOfName(string name)
	{
		for (int i = Count - 1; i > -1; i--)
		{
			if (StringHelpers.EqualsIgnoreCase(((NoteItem)InnerList[i]).GetName(), name))
			{
				return i;
			}
		}
		return -1;
	}

	public void RemoveByName(string name)
	{
		ValueHelpers.RequireNonEmpty(name, StringPool.Lookup(-187747854));
		int index = IndexOfName(name);
		if (index != -1)
		{
			RemoveItemAt(index);
		}
	}

	public void RemoveItemAt(int index)
	{
		// Read before RemoveAt, since after removal index refers to the next item.
		int ownerId = GetItemAt(index).GetRawFlags();
		RemoveAt(index);
		for (int i = Count - 1; i > -1; i--)
		{
			NoteItem item = GetItemAt(i);
			if (item.IsSummary() && item.GetItemId() == ownerId)
			{
				RemoveAt(i);
				break;
			}
		}
	}
}
