/// <summary>
/// XORs the little-endian bytes of an int or long into a byte array in place, starting at an
/// offset.
/// </summary>
internal static class XorMask
{
	public static void ApplyXorInt(byte[] buffer, int offset, int value)
	{
		for (int i = 0; i < 4; i++)
		{
			buffer[offset++] ^= (byte)(value >> i * 8);
		}
	}

	public static void ApplyXorBounded(byte[] buffer, int offset, int value)
	{
		for (int i = 0; i < 4; i++)
		{
			// Stops at the array end, so an offset two bytes before the end changes only those two
			// bytes.
			if (offset >= buffer.Length)
			{
				break;
			}
			buffer[offset++] ^= (byte)(value >> i * 8);
		}
	}

	public static void ApplyXorLong(byte[] buffer, int offset, long value)
	{
		for (int i = 0; i < 8; i++)
		{
			buffer[offset++] ^= (byte)(value >> i * 8);
		}
	}
}
