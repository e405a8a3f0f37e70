/// <summary>
/// Writes its size (the header's data size plus 8), then a fixed integer, then the header's own
/// data.
/// </summary>
internal sealed class ExtendedChunk : StreamSegmentBase
{
	public ExtendedChunk(ImageContainerWriter container) : base(container)
	{
		this.header = new DisplayHeaderRecord(container);
	}

	public override uint GetDataSize()
	{
		return this.header.GetDataSize() + 8U;
	}

	public override void WriteData(BinaryDataWriter writer)
	{
		writer.Write(this.GetDataSize());
		writer.Write(1919251232);
		this.header.WriteData(writer);
	}

	private readonly DisplayHeaderRecord header;
}
