/// <summary>
/// Reads one byte after base setup and exposes it as a CompressionMethod.
/// </summary>
internal sealed class TagReader : ByteReaderBase
{
	public CompressionMethod GetKind()
	{
		return this.kind;
	}

	internal TagReader(PacketReader2 reader) : base(reader)
	{
		this.kind = (CompressionMethod)reader.ReadByte();
	}

	private readonly CompressionMethod kind;
}
