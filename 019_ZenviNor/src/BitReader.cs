/// <summary>
/// Reads bits least significant first from the first length bytes of a cursor and tracks its
/// position in bits; past the end a read gives 0 and leaves the position unchanged.
/// </summary>
internal sealed class BitReader
{
	private ByteCursor data;

	private int length;

	private int bitOffset;

	public void CopyFrom(BitReader other)
	{
		data = other.data;
		length = other.length;
		bitOffset = other.bitOffset;
	}

	public void Initialize(ByteCursor source, int size)
	{
		data = source;
		length = size;
		bitOffset = 0;
	}

	public int GetBitOffset()
	{
		return bitOffset;
	}

	public void SkipBits(int count)
	{
		bitOffset += count;
	}

	public int ReadBit()
	{
		int byteIndex = bitOffset >> 3;
		int shift = bitOffset & 7;
		if (byteIndex < length)
		{
			int bit = data[byteIndex] >> shift & 1;
			bitOffset++;
			return bit;
		}
		return 0;
	}

	public int PeekBit(int offset)
	{
		int byteIndex = (bitOffset + offset) >> 3;
		int shift = (bitOffset + offset) & 7;
		if (byteIndex < length)
		{
			return data[byteIndex] >> shift & 1;
		}
		return 0;
	}

	/// <summary>
	/// The first bit read lands in bit 0: from offset 0 over byte 0x06, ReadBits(3) reads 0,1,1 and
	/// returns 6.
	/// </summary>
	public uint ReadBits(int count)
	{
		uint num = 0u;
		for (int i = 0; i < count; i++)
		{
			num |= (uint)(ReadBit() << i);
		}
		return num;
	}
}
