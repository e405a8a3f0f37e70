/*
 * Keeps a list of settings items alongside the raw source objects they came from. The source-list
 * constructor builds one TItem per source by reflection, and each mutating method raises a change
 * notification after it edits the list. ExtractSources rebuilds raw sources from the items'
 * current properties. SetItem, AddItem and CopyFrom change Items but do not touch Sources.
 */
using System;
using System.Collections.Generic;

[StringValue]
internal sealed class ItemList2<TItem> : ChangeNotifier where TItem : SettingsBase2, new()
{
	protected internal readonly List<object> Sources;

	protected internal readonly List<TItem> Items;

	public ItemList2(List<object> sources)
	{
		Sources = sources;
		Items = new List<TItem>();
		foreach (object source in Sources)
		{
			// The new() constraint guarantees only a parameterless constructor, so a TItem without
			// a public constructor that accepts the source throws MissingMethodException here.
			TItem item = (TItem)Activator.CreateInstance(typeof(TItem), new object[] { source });
			Items.Add(item);
		}
	}

	public ItemList2()
	{
		Items = new List<TItem>();
		Sources = new List<object>();
	}

	public int GetCount()
	{
		return Items.Count;
	}

	public TItem GetItem(int index)
	{
		return Items[index];
	}

	public void SetItem(int index, TItem item)
	{
		Items[index] = item;
		RaiseChanged();
	}

	public void AddItem(TItem item)
	{
		Items.Add(item);
		RaiseChanged();
	}

	public void CopyFrom(ItemList2<TItem> other)
	{
		Items.Clear();
		// AddRange copies references, so both lists then share the same item objects.
		Items.AddRange(other.Items);
		RaiseChanged();
	}

	protected internal List<object> ExtractSources()
	{
		List<object> result = new List<object>();
		foreach (TItem item in Items)
		{
			result.Add(item.GetProperties());
		}
		return result;
	}
}
