/*
 * Wraps a coded value as a read-only list of text entries. When IsTwo is true, the list holds one
 * entry named by the wrapper's type name; otherwise it is empty.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class ItemCollection13 : TypedWrapper
{
	public sealed class ItemEntry
	{
		private readonly string text;

		private ItemEntry(string name)
		{
			text = name;
		}

		internal static ItemEntry Create(string name)
		{
			return new ItemEntry(name);
		}

		internal string GetText()
		{
			return text;
		}
	}

	private readonly List<ItemEntry> items;

	private ItemCollection13(CodedValue block)
		: base(block)
	{
		items = new List<ItemEntry>();
		// Nothing else adds to items, so the count is always zero or one.
		if (IsTwo())
		{
			items.Add(ItemEntry.Create(GetTypeName()));
		}
	}

	internal static ItemCollection13 Create(CodedValue block)
	{
		return new ItemCollection13(block);
	}

	public bool HasNoItems()
	{
		return items.Count == 0;
	}

	public int GetCount()
	{
		return items.Count;
	}

	[IndexerName("Item")]
	public ItemEntry this[int index]
	{
		get
		{
			return items[index];
		}
	}
}
