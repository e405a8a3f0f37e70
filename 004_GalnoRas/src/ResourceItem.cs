/// <summary>
/// Abstract node info holding a name and three long positions; subclasses supply Kind and Label.
/// </summary>
internal abstract class ResourceItem : INodeInfo
{
	private string name;

	private long offset;

	private long size;

	private long length;

	public abstract ElementDataType Kind();

	public abstract string Label();

	public string Name()
	{
		return name;
	}

	public void Name(string value)
	{
		name = value;
	}

	public long StartOffset()
	{
		return offset;
	}

	public void Offset(long value)
	{
		offset = value;
	}

	public long Size()
	{
		return size;
	}

	public void Size(long value)
	{
		size = value;
	}

	/// <summary>
	/// Returns the field set by Length(long), not offset plus size.
	/// </summary>
	public long EndOffset()
	{
		return length;
	}

	public void Length(long value)
	{
		length = value;
	}
}
