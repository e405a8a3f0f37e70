/// <summary>
/// Keeps the array ToArray yields at construction; GetItems returns that same array instance.
/// </summary>
internal sealed class SnapshotBuffer<T>
{
	private readonly T[] items;

	public SnapshotBuffer(SpanView<T> d)
	{
		items = d.ToArray();
	}

	public SnapshotBuffer(ItemList<T> d)
	{
		items = d.ToArray();
	}

	public T[] GetItems()
	{
		return items;
	}
}
