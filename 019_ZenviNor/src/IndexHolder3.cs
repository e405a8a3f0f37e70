/// <summary>
/// Holds a single integer index that callers read and overwrite directly.
/// </summary>
internal sealed class IndexHolder3
{
	private int index;

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}
}
