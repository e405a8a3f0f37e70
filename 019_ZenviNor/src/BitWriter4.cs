/// <summary>
/// Packs bit fields most-significant-first into a 32-bit buffer and sends them byte by byte to the
/// sink. After any byte equal to 0xFF, the next byte carries only seven data bits and its top bit
/// is zero. WriteBits fills the buffer and calls FlushBytes when it overflows, and Flush pads the
/// tail with zero bits. GetLength counts the bytes sent plus the whole bytes still buffered.
/// WriteBytes forwards raw data to the chunk writers, so SetChunks must run first.
/// </summary>
internal sealed class BitWriter4 : IByteSink
{
	private uint bitBuffer;

	private int bitsFree;

	private bool afterFullByte;

	private ByteSink sink;

	private int bytesWritten;

	private IBufferWriter3[] chunks;

	public BitWriter4(ByteSink sink)
	{
		this.sink = sink;
		bitsFree = 32;
		bitBuffer = 0u;
		afterFullByte = false;
		bytesWritten = 0;
	}

	public void SetChunks(IBufferWriter3[] chunks)
	{
		this.chunks = chunks;
	}

	public void WriteBytes(int chunkIndex, byte[] data, int offset, int count, int position)
	{
		chunks[chunkIndex].WriteBuffer(data, offset, count, position);
	}

	public void WriteBytesAt(int chunkIndex, byte[] data, int offset, int count, int position)
	{
	}

	public void Flush()
	{
		this.FlushBytes();
		if (this.afterFullByte)
		{
			this.WriteBits(0, (this.bitsFree - 1) % 8);
		}
		else
		{
			this.WriteBits(0, this.bitsFree % 8);
		}
		this.FlushBytes();
	}

	public void WriteOnes(int count)
	{
		// Valid for counts 0 to 31: count 3 writes 7, binary 111. At 32 the shift is masked to
		// zero, so 32 zero bits are written.
		WriteBits((1 << count) - 1, count);
	}

	public void WriteBits(int value, int count)
	{
		bitsFree -= count;
		if (bitsFree >= 0)
		{
			bitBuffer |= (uint)(value << bitsFree);
			return;
		}
		bitBuffer |= (uint)value >> -bitsFree;
		FlushBytes();
		if (bitsFree < 0)
		{
			bitBuffer |= (uint)value >> -bitsFree;
			FlushBytes();
		}
		bitBuffer |= (uint)(value << bitsFree);
	}

	public void FlushBytes()
	{
		for (int i = 0; i < 4; i++)
		{
			if (bitsFree >= 32)
			{
				break;
			}
			byte value;
			if (afterFullByte)
			{
				value = (byte)(bitBuffer >> 25);
				sink.WriteByte(value);
				bitBuffer <<= 7;
				bitsFree += 7;
			}
			else
			{
				value = (byte)(bitBuffer >> 24);
				sink.WriteByte(value);
				bitBuffer <<= 8;
				bitsFree += 8;
			}
			afterFullByte = value == byte.MaxValue;
			bytesWritten++;
		}
	}

	public int GetLength()
	{
		return bytesWritten + (32 - bitsFree) / 8;
	}
}
