/// <summary>
/// Holds a fixed width and height with a sparse list of color slots; an index with no stored slot
/// reads back as ColorValue2.Auto instead of null.
/// </summary>
internal sealed class SlotBank
{
	private readonly int width;
	private readonly int height;
	private readonly IndexedList<ColorValue2> slots = new IndexedList<ColorValue2>();

	public SlotBank(int width, int height)
	{
		this.width = width;
		this.height = height;
	}

	internal ColorValue2 GetSlot(int index)
	{
		if (!(GetSlots()[index] == null))
		{
			return GetSlots()[index];
		}
		return ColorValue2.Auto;
	}

	internal int GetWidth()
	{
		return width;
	}

	internal int GetHeight()
	{
		return height;
	}

	internal IndexedList<ColorValue2> GetSlots()
	{
		return slots;
	}
}
