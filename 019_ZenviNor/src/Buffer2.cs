/// <summary>
/// Pairs a width and height with the caller's item array, kept by reference, so GetRows returns the
/// width and GetColumns the height.
/// </summary>
internal sealed class Buffer2<T>
{
	private readonly int width;

	private readonly int height;

	private readonly T[] items;

	public Buffer2(int width, int height, T[] result)
	{
		this.width = width;
		this.height = height;
		items = result;
	}

	public int GetRows()
	{
		return width;
	}

	public int GetColumns()
	{
		return height;
	}

	public T[] GetItems()
	{
		return items;
	}
}
