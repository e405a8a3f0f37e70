/// <summary>
/// Reads a block header as eight consecutive 32-bit values from BitReader4, in field order, after
/// initializing the base with BlockKind.clap and the JPEG start offset. Unknown04 and Unknown06
/// keep the signed result, and the other fields are cast to uint. Describe7 formats the base type
/// and size with a table string.
/// </summary>
internal sealed class SectionHeader2 : Box2
{
	public uint ThumbnailWidth;

	public uint ThumbnailHeight;

	public uint ThumbnailSize;

	public uint Unknown03;

	public int Unknown04;

	public uint Unknown05;

	public int Unknown06;

	public uint Unknown07;

	public SectionHeader2(BitReader4 reader, ulong jpegStartOffset)
		: base(BlockKind.clap, jpegStartOffset)
	{
		ThumbnailWidth = (uint)reader.ReadBits(32);
		ThumbnailHeight = (uint)reader.ReadBits(32);
		ThumbnailSize = (uint)reader.ReadBits(32);
		Unknown03 = (uint)reader.ReadBits(32);
		Unknown04 = reader.ReadBits(32);
		Unknown05 = (uint)reader.ReadBits(32);
		Unknown06 = reader.ReadBits(32);
		Unknown07 = (uint)reader.ReadBits(32);
	}

	public string Describe7()
	{
		return string.Format(StringTable.GetString(1523032334), type, size);
	}
}
