/**
* Utility methods for converting integers into byte arrays in little-endian format.
*/
internal static class LittleEndianBytes
{
	/*
	 * 32 bit encoding/decoding
	 */

	public static void WriteLittleEndian(int value, byte[] buffer)
	{
		// The lowest byte goes first, so 0x12345678 is stored as 78 56 34 12 at indexes 0 to 3.
		buffer[0] = (byte)value;
		buffer[1] = (byte)(value >> 8);
		buffer[2] = (byte)(value >> 16);
		buffer[3] = (byte)(value >> 24);
	}

	/// <summary>
	/// Same layout as the overload above, starting at offset, so offset + 3 must lie inside the
	/// buffer.
	/// </summary>
	public static void WriteLittleEndian(int value, byte[] buffer, int offset)
	{
		buffer[offset] = (byte)value;
		buffer[offset + 1] = (byte)(value >> 8);
		buffer[offset + 2] = (byte)(value >> 16);
		buffer[offset + 3] = (byte)(value >> 24);
	}

	public static int ReadLittleEndian(byte[] buffer, int offset)
	{
		// Each byte becomes an int before the shift, so the top bit of the fourth byte lands in
		// the sign bit and can give a negative result.
		return (buffer[offset]) | (buffer[offset + 1] << 8) | (buffer[offset + 2] << 16) | (buffer[offset + 3] << 24);
	}

	public static int ReadLittleEndian(byte[] buffer)
	{
		return (buffer[0]) | (buffer[1] << 8) | (buffer[2] << 16) | (buffer[3] << 24);
	}
}
