/// <summary>
/// An immutable pairing of an integer position with a color value, exposed through two getters.
/// </summary>
internal sealed class IndexedItem
{
	private readonly int index;

	private readonly ColorValue2 item;

	public IndexedItem(int index, ColorValue2 item)
	{
		this.index = index;
		this.item = item;
	}

	public int GetIndex()
	{
		return this.index;
	}

	public ColorValue2 GetItem()
	{
		return this.item;
	}
}
