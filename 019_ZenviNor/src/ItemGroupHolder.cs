/*
 * Holds three collections: a list of group ids, a CounterState container and a list of
 * SerializableNode items. Each collection has a typed getter and setter that store and return the
 * reference itself, so changes made through a returned list show up in the holder. A private
 * object-typed pair per field forwards to the typed accessors.
 */
using System.Collections.Generic;

internal sealed class ItemGroupHolder : ComponentBase2
{
	private List<ValueHolder16<int>> groupIds;

	private ItemListContainer<CounterState> valueSet;

	private List<SerializableNode> itemList;

	public List<ValueHolder16<int>> GetGroupIds()
	{
		return groupIds;
	}

	public void SetGroupIds(List<ValueHolder16<int>> value)
	{
		groupIds = value;
	}

	public ItemListContainer<CounterState> GetValueSet()
	{
		return valueSet;
	}

	public void SetValueSet(ItemListContainer<CounterState> value)
	{
		valueSet = value;
	}

	public List<SerializableNode> GetItemList()
	{
		return itemList;
	}

	public void SetItemList(List<SerializableNode> value)
	{
		itemList = value;
	}

	/// <summary>
	/// The object-typed accessors cast on the way in, so a value of the wrong type throws
	/// InvalidCastException, while null is accepted and stored.
	/// </summary>
	private object GetGroupIdsValue()
	{
		return GetGroupIds();
	}

	private void SetGroupIdsValue(object value)
	{
		SetGroupIds((List<ValueHolder16<int>>)value);
	}

	private object GetValueSetValue()
	{
		return GetValueSet();
	}

	private void SetValueSetValue(object value)
	{
		SetValueSet((ItemListContainer<CounterState>)value);
	}

	private object GetItemListValue()
	{
		return GetItemList();
	}

	private void SetItemListValue(object value)
	{
		SetItemList((List<SerializableNode>)value);
	}
}
