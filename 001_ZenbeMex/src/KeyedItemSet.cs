/*
 * Keeps items addressed by integer key, with keys holding the present keys in insertion order and
 * items holding the item for each key. Add and Merge replace the item of an existing key without
 * moving it in the order, while AddMissingFrom only takes keys not yet present. GetAllItems and
 * ExceptKeys follow the key order, and removal drops a key from both lists.
 */
using System.Collections.Generic;

internal sealed class KeyedItemSet
{
	private readonly IndexList keys;

	private readonly NodeList2<KeyedItem> items;

	internal KeyedItemSet()
	{
		keys = new IndexList();
		items = new NodeList2<KeyedItem>();
	}

	internal KeyedItem GetItem(int key)
	{
		return items[key];
	}

	internal List<KeyedItem> GetAllItems()
	{
		List<KeyedItem> list = new List<KeyedItem>();
		for (int i = 0; i < keys.Count(); i++)
		{
			int index = keys[i];
			KeyedItem item = GetItem(index);
			list.Add(item);
		}
		return list;
	}

	internal IndexList ExceptKeys(IndexList excluded)
	{
		IndexList result = new IndexList();
		for (int i = 0; i < keys.Count(); i++)
		{
			int index = keys[i];
			if (!excluded.Contains(index))
			{
				result.Add(index);
			}
		}
		return result;
	}

	internal void Add(KeyedItem item)
	{
		if (!keys.Contains(item.GetKey()))
		{
			keys.Add(item.GetKey());
		}
		items[item.GetKey()] = item;
	}

	internal void Merge(KeyedItemSet other)
	{
		for (int i = 0; i < other.keys.Count(); i++)
		{
			int num = other.keys[i];
			if (!keys.Contains(num))
			{
				keys.Add(num);
			}
			KeyedItem value = other.items[num];
			items[num] = value;
		}
	}

	internal void AddMissingFrom(KeyedItemSet other)
	{
		for (int i = 0; i < other.keys.Count(); i++)
		{
			int num = other.keys[i];
			if (!keys.Contains(num))
			{
				keys.Add(num);
				KeyedItem value = other.items[num];
				items.Insert(num, value);
			}
		}
	}

	internal void RemoveKeys(IndexList removed)
	{
		for (int i = 0; i < removed.Count(); i++)
		{
			int key = removed[i];
			RemoveKey(key);
		}
	}

	private void RemoveKey(int key)
	{
		keys.Remove(key);
		items.RemoveAt(key);
	}
}
