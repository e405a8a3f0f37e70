/// <summary>
/// Holds a name, two typed item lists, two object lists and a SettingsHolder2, each behind a getter
/// and setter pair. The name passes through ByteOrderMarkHelper.EnsureBomPrefix when it is set, and
/// again on every read, which writes the result back into the field. Every other setter stores the
/// reference as given, with no copy and no null check. The private Object accessors wrap each pair
/// with object-typed signatures and cast on set, so a value of the wrong type throws
/// InvalidCastException.
/// </summary>
internal sealed class DocumentState2 : ElementContainer
{
	private string name;
	private ItemListHolder<ObjectHolder> items;
	private ItemListHolder<ValueHolder4> records;
	private ItemListHolder<object> pending;
	private ItemListHolder<object> history;
	private SettingsHolder2 config;
	public string GetName()
	{
		name = ByteOrderMarkHelper.EnsureBomPrefix(name);
		return name;
	}
	public void SetName(string value)
	{
		name = ByteOrderMarkHelper.EnsureBomPrefix(value);
	}
	public ItemListHolder<ObjectHolder> GetItems()
	{
		return items;
	}
	public void SetItems(ItemListHolder<ObjectHolder> value)
	{
		items = value;
	}
	public ItemListHolder<ValueHolder4> GetRecords()
	{
		return records;
	}
	public void SetRecords(ItemListHolder<ValueHolder4> value)
	{
		records = value;
	}
	public ItemListHolder<object> GetPending()
	{
		return pending;
	}
	public void SetPending(ItemListHolder<object> value)
	{
		pending = value;
	}
	public ItemListHolder<object> GetHistory()
	{
		return history;
	}
	public void SetHistory(ItemListHolder<object> value)
	{
		history = value;
	}
	public SettingsHolder2 GetConfig()
	{
		return config;
	}
	public void SetConfig(SettingsHolder2 value)
	{
		config = value;
	}
	private object GetNameObject()
	{
		return GetName();
	}
	private void SetNameObject(object value)
	{
		SetName((string)value);
	}
	private object GetItemsObject()
	{
		return GetItems();
	}
	private void SetItemsObject(object value)
	{
		SetItems((ItemListHolder<ObjectHolder>)value);
	}
	private object GetRecordsObject()
	{
		return GetRecords();
	}
	private void SetRecordsObject(object value)
	{
		SetRecords((ItemListHolder<ValueHolder4>)value);
	}
	private object GetPendingObject()
	{
		return GetPending();
	}
	private void SetPendingObject(object value)
	{
		SetPending((ItemListHolder<object>)value);
	}
	private object GetHistoryObject()
	{
		return GetHistory();
	}
	private void SetHistoryObject(object value)
	{
		SetHistory((ItemListHolder<object>)value);
	}
	private object GetConfigObject()
	{
		return GetConfig();
	}
	private void SetConfigObject(object value)
	{
		SetConfig((SettingsHolder2)value);
	}
}
