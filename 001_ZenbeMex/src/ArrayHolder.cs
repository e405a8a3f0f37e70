/// <summary>
/// Snapshots a slice or buffer into an array once and returns that same array on every call.
/// </summary>
internal sealed class ArrayHolder<T>
{
	private readonly T[] items;

	public ArrayHolder(ArraySlice<T> slice)
	{
		items = slice.ToArray();
	}

	public ArrayHolder(ReadOnlyBuffer<T> buffer)
	{
		items = buffer.ToArray();
	}

	public T[] ToArray()
	{
		return items;
	}
}
