/// <summary>
/// Holds a mutable long offset and string label; the getters return 0 and null until the setters
/// are called.
/// </summary>
internal sealed class PageAnchor
{
	private long offset;
	private string label;

	public PageAnchor()
	{
	}

	public long GetOffset()
	{
		return this.offset;
	}

	public void SetOffset(long value)
	{
		this.offset = value;
	}

	public string GetLabel()
	{
		return this.label;
	}

	public void SetLabel(string value)
	{
		this.label = value;
	}
}
