/// <summary>
/// Stores a start offset and an end offset on top of ArrayHolderBase. The setters accept any int,
/// with no check that start comes before end.
/// </summary>
internal sealed class IndexRange3 : ArrayHolderBase
{
	private int startOffset;

	private int endOffset;

	public int GetStartOffset()
	{
		return startOffset;
	}

	public void SetStartOffset(int value)
	{
		startOffset = value;
	}

	public int GetEndOffset()
	{
		return endOffset;
	}

	public void SetEndOffset(int value)
	{
		endOffset = value;
	}
}
