/// <summary>
/// Mutable holder for an item's label, index, path, size, address and read-only flag. The setters
/// do no checks, and unset fields keep their defaults of null, 0 or false.
/// </summary>
internal sealed class ItemInfo
{
	private string label;

	private int index;

	private string path;

	private long size;

	private ItemAddress address;

	private bool isReadOnly;

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public string GetPath()
	{
		return path;
	}

	public void SetPath(string value)
	{
		path = value;
	}

	public long GetSize()
	{
		return size;
	}

	public void SetSize(long value)
	{
		size = value;
	}

	public ItemAddress GetAddress()
	{
		return address;
	}

	public void SetAddress(ItemAddress value)
	{
		address = value;
	}

	public bool GetIsReadOnly()
	{
		return isReadOnly;
	}

	public void SetIsReadOnly(bool value)
	{
		isReadOnly = value;
	}
}
