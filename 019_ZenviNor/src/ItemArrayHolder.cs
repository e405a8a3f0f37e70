/// <summary>
/// Stores an Element2 array by reference, with no copy or null check on get or set.
/// </summary>
internal sealed class ItemArrayHolder : LabeledItem
{
	private Element2[] items;

	internal Element2[] GetItems()
	{
		return items;
	}

	internal void SetItems(Element2[] items)
	{
		this.items = items;
	}
}
