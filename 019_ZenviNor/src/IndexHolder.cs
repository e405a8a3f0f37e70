/// <summary>
/// Holds one mutable integer index, read and written through plain accessors.
/// </summary>
internal sealed class IndexHolder : ImageWrapper2
{
	private int index;

	public int GetIndex()
    {
		return index;
    }

    public void SetIndex(int value)
    {
		index=value;
    }
}
