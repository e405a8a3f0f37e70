/// <summary>
/// Holds a count and a GridBox array, and treats two instances as equal when their runtime types,
/// counts and arrays (compared by TextLayout2.ArraysEqual) all match. The count is stored apart
/// from the array and is never checked against its length.
/// </summary>
internal sealed class ArrayBackedItem : ArrayBase
{
	private int count;

	private GridBox[] items;

	internal int GetCount()
	{
		return count;
	}

	internal void SetCount(int value)
	{
		count = value;
	}

	internal GridBox[] GetItems()
	{
		return items;
	}

	internal void SetItems(GridBox[] value)
	{
		items = value;
	}

	protected bool HasSameContents(ArrayBackedItem other)
	{
		if (GetCount() != other.GetCount())
		{
			return false;
		}
		return TextLayout2.ArraysEqual<GridBox>(GetItems(), other.GetItems());
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return HasSameContents((ArrayBackedItem)obj);
	}

	public override int GetHashCode()
	{
		// Hashes the array contents, so two arrays equal by content give the same hash.
		return (GetCount() * 397) ^ ArrayHelper.GetArrayHashCode(GetItems());
	}

	internal override int GetSize()
	{
		// The count, not the array length, sets the size: a count of 3 gives 4 + 3 * 16 = 52.
		return 4 + GetCount() * 16;
	}
}
