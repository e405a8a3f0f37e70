/// <summary>
/// Reads single bits, most significant first, from the window that starts at buffer[startOffset]
/// and runs endPosition bytes; Initialize must run first to set that window and clear the cursor
/// and bit state. ReadBit loads a new byte whenever bitCount reaches zero. Once bytePosition equals
/// endPosition it loads 0xFF instead, so reads past the end return 1 bits. When the byte loaded
/// before was 0xFF, the next byte starts at bit 6 and its top bit is dropped: 0xFF then 0x80 yield
/// eight ones, then seven zeros.
/// </summary>
internal sealed class BitReader6
{
	private byte currentByte;

	private uint bitCount;

	private uint endPosition;

	private uint bytePosition;

	private uint startOffset;

	private uint valueCount;

	private byte[] buffer;

	public byte GetCurrentByte()
	{
		return currentByte;
	}

	public void SetCurrentByte(byte value)
	{
		currentByte = value;
	}

	public uint GetBitCount()
	{
		return bitCount;
	}

	public void SetBitCount(uint value)
	{
		bitCount = value;
	}

	public uint GetEndPosition()
	{
		return endPosition;
	}

	public void SetEndPosition(uint value)
	{
		endPosition = value;
	}

	public uint GetBytePosition()
	{
		return bytePosition;
	}

	public void SetBytePosition(uint value)
	{
		bytePosition = value;
	}

	public uint GetStartOffset()
	{
		return startOffset;
	}

	public void SetStartOffset(uint value)
	{
		startOffset = value;
	}

	public byte[] GetBuffer()
	{
		return buffer;
	}

	public void SetBuffer(byte[] value)
	{
		buffer = value;
	}

	public uint GetValueCount()
	{
		return valueCount;
	}

	public void SetValueCount(uint value)
	{
		valueCount = value;
	}

	public void Initialize(byte[] data, uint offset, uint end)
	{
		SetBuffer(data);
		startOffset = offset;
		endPosition = end;
		bytePosition = 0u;
		currentByte = 0;
		bitCount = 0u;
	}

	public uint ReadBit()
	{
		if (bitCount == 0)
		{
			bitCount = 8u;
			if (bytePosition == endPosition)
			{
				currentByte = byte.MaxValue;
			}
			else
			{
				if (currentByte == byte.MaxValue)
				{
					bitCount = 7u;
				}
				currentByte = buffer[(int)(startOffset + bytePosition)];
				bytePosition++;
			}
		}
		bitCount--;
		return (uint)((currentByte >> (int)bitCount) & 1);
	}
}
