/// <summary>
/// Record of a name, visibility and lock flags, an item array, and start and end indices, each with
/// a same-named getter and setter method pair. Items start as an empty array and both indices start
/// at -1. ReadByte reads no data and always returns 2.
/// </summary>
internal sealed class ShapeSettings : ByteSource
{
	private string name;

	private bool isVisible;

	private bool isLocked;

	private PlacedItem[] items = new PlacedItem[0];

	private int startIndex = -1;

	private int endIndex = -1;

	public string Name()
	{
		return name;
	}

	public void Name(string value)
	{
		name = value;
	}

	public bool IsVisible()
	{
		return isVisible;
	}

	public void IsVisible(bool value)
	{
		isVisible = value;
	}

	public bool IsLocked()
	{
		return isLocked;
	}

	public void IsLocked(bool value)
	{
		isLocked = value;
	}

	public PlacedItem[] Items()
	{
		return items;
	}

	public void Items(PlacedItem[] value)
	{
		items = value;
	}

	public int StartIndex()
	{
		return startIndex;
	}

	public void StartIndex(int value)
	{
		startIndex = value;
	}

	public int EndIndex()
	{
		return endIndex;
	}

	public void EndIndex(int value)
	{
		endIndex = value;
	}

	public override byte ReadByte()
	{
		return 2;
	}
}
