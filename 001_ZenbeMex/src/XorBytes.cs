/// <summary>
/// XORs the bytes of an int or long into a byte array, low byte first. The bounded variant stops at
/// the array's end instead of throwing.
/// </summary>
internal static class XorBytes
{
	public static void XorInt32(byte[] data, int offset, int val)
	{
		for (int b = 0; b < 4; b++)
			data[offset++] ^= unchecked((byte)(val >> (b * 8)));
	}

	public static void XorInt32Bounded(byte[] data, int offset, int val)
	{
		for (int b = 0; b < 4; b++)
		{
			if (offset >= data.Length)
				return;
			data[offset++] ^= unchecked((byte)(val >> (b * 8)));
		}
	}

	public static void XorInt64(byte[] data, int offset, long val)
	{
		for (int b = 0; b < 8; b++)
			data[offset++] ^= unchecked((byte)(val >> (b * 8)));
	}
}
