/// <summary>
/// Holds a mutable offset and an ExtractionRequest, with plain getters and setters and no checks.
/// </summary>
internal sealed class SourceCursor
{
	private long offset;

	private ExtractionRequest source;

	public long GetOffset()
	{
		return offset;
	}

	public void SetOffset(long value)
	{
		offset = value;
	}

	public ExtractionRequest GetSource()
	{
		return source;
	}

	public void SetSource(ExtractionRequest newState)
	{
		source = newState;
	}
}
