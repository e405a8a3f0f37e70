/// <summary>
/// Header struct read as a packed word, a size and a Point3D5 payload. The low 4 bits of the packed
/// word hold the tag and the upper 28 bits hold the offset, so 0x123 gives tag 3 and offset 0x12.
/// </summary>
internal struct RecordHeader14
{
	private uint packed;

	public uint size;

	public Point3D5 payload;

	public uint GetTag()
	{
		return packed & 0xFu;
	}

	public void SetTag(uint tag)
	{
		packed = (uint)(packed & 18446744073709551600uL) | (tag & 0xF);
	}

	public uint GetOffset()
	{
		return (uint)((packed & 0xFFFFFFFFFFFFFFF0uL) >> 4);
	}

	public void SetOffset(uint offset)
	{
		// The shift drops the top 4 bits of offsets that need more than 28 bits.
		packed = (uint)((packed & 0xF) | ((offset << 4) & 0xFFFFFFFFFFFFFFF0uL));
	}

	public RecordHeader14 Read(System.IO.BinaryReader reader)
	{
		packed = reader.ReadUInt32();
		size = reader.ReadUInt32();
		payload = default(Point3D5).Read(reader);
		return this;
	}
}
