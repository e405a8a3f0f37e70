/// <summary>
/// Writes the low 32 bits of a long as four bytes, high byte first, and reads the first four bytes
/// of agjz back as an unsigned value.
/// </summary>
internal sealed class BigEndianCodec : ByteEncodingBase
{
	protected static byte[] ToBigEndianBytes(long a)
	{
		byte[] array = new byte[4];
		array[0] = (byte)(a >> 24);
		array[1] = (byte)(a >> 16);
		array[2] = (byte)(a >> 8);
		array[3] = (byte)a;
		return array;
	}

	public long ReadBigEndianInt32()
	{
		return ((long)(agjz[0] & 0xFF) << 24) | ((long)(agjz[1] & 0xFF) << 16) | ((long)(agjz[2] & 0xFF) << 8) | (uint)(agjz[3] & 0xFF);
	}
}
