/// <summary>
/// Each read returns the next name from the shared buffer, starting at the given index, and
/// GetDataLength reports how far reading has advanced. Written strings are appended to that buffer.
/// </summary>
internal sealed class IndexedNameReader : ObjectDataReader
{
	private readonly CompressedDataBuffer names;
	private int index;

	public IndexedNameReader(BitBuffer buffer, long position, CompressedDataBuffer names, int index, DimensionData data) : base(buffer, position, data)
	{
		this.names = names;
		this.index = index;
	}

	public override int GetDataLength()
	{
		return index;
	}

	protected override string ReadString()
	{
		int current = index;
		index = current + 1;
		return names[current];
	}

	protected override void WriteString(string value)
	{
		names.AppendString(value);
	}
}
