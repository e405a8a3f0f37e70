/// <summary>
/// Stores items in an IndexedList under each item's own ekmz index, so adding a second item with
/// the same index replaces the first. Clone builds a new set from ekmx of every item and leaves the
/// original untouched.
/// </summary>
internal sealed class KeyedItemSet
{
	private readonly IndexedList<KeyedItem2> items = new IndexedList<KeyedItem2>();

	internal void Add(KeyedItem2 item)
	{
		items[item.ekmz()] = item;
	}

	internal KeyedItemSet Clone()
	{
		KeyedItemSet clone = new KeyedItemSet();
		foreach (KeyedItem2 current in items.abeh())
		{
			clone.Add(current.ekmx());
		}
		return clone;
	}

	internal KeyedItem2 Get(int index)
	{
		return items[index];
	}

	internal IndexedList<KeyedItem2> Items2()
	{
		return items;
	}
}
