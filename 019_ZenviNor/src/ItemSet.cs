/// <summary>
/// Holds a DimensionPair4 array, stored and returned as the same reference.
/// </summary>
internal sealed class ItemSet : CounterBase
{
	private DimensionPair4[] items;

	public DimensionPair4[] GetItems()
	{
		return items;
	}

	public void SetItems(DimensionPair4[] items_)
	{
		items = items_;
	}
}
