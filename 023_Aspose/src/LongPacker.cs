/// <summary>
/// Reader subclass whose size hooks all report 8 bytes, except a stride of 20, and whose offset and
/// tail readers read 64-bit values. The two signed reads return ReadInt64, while ReadUInt16Offset
/// casts ReadUInt64 to long, so a value of 2^63 or more comes back negative.
/// </summary>
internal sealed class LongPacker : BigEndianReader
{
	protected internal override byte GetByteOrder()
	{
		return 8;
	}

	protected internal override byte GetCountBytes()
	{
		return 8;
	}

	protected internal override byte GetAlignBytes()
	{
		return 8;
	}

	protected internal override byte GetStrideBytes()
	{
		return 20;
	}

	public LongPacker(byte[] data)
		: base(data)
	{
	}

	public LongPacker(ByteSource source)
		: base(source)
	{
	}

	public LongPacker(byte[] data, int offset)
		: base(data, offset)
	{
	}

	public LongPacker(byte[] data, int offset, int length)
		: base(data, offset, length)
	{
	}

	internal override long ReadUInt32Offset(long offset)
	{
		return ReadInt64(offset);
	}

	internal override long ReadUInt32Tail(long offset)
	{
		return ReadInt64(offset);
	}

	internal override long ReadUInt16Offset(long offset)
	{
		return (long)ReadUInt64(offset);
	}
}
