/// <summary>
/// Writes and reads integers of a given byte count in big-endian order: WriteInteger fills the span
/// from its last byte backward, taking the low byte at each step, and ReadInteger shifts bytes in
/// from the first, so 258 with length 2 becomes 01 02 and reads back as 258.
/// </summary>
internal sealed class BigEndianIntegerCodec : EndianBitConverter2
{
	public override ByteOrder GetConverter()
	{
		return ByteOrder.BigEndian;
	}

	public override bool IsLittleEndian()
	{
		return false;
	}

	protected override void WriteInteger(long result, int length, byte[] data, int offset)
	{
		int index = offset + length - 1;
		for (int i = 0; i < length; i++)
		{
			data[index - i] = (byte)result;
			result >>= 8;
		}
	}

	protected override long ReadInteger(byte[] buffer, int offset, int length)
	{
		long result = 0;
		for (int i = 0; i < length; i++)
		{
			result = (result << 8) | buffer[offset + i];
		}

		return result;
	}
}
