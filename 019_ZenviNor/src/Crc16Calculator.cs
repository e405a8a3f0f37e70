/// <summary>
/// Keeps a running 16-bit checksum that starts from a fixed seed and advances one byte at a time
/// through a byte-indexed table.
/// </summary>
internal sealed class Crc16Calculator
{
	private static readonly ushort[] table;

	private ushort checksum = 49345;

	public ushort GetChecksum()
	{
		return this.checksum;
	}

	public ushort UpdateChecksum(byte[] data, long offset, long count)
	{
		while (count-- > 0L)
		{
			// The table index is the input byte XORed with the checksum's low byte.
			byte b = (byte)(data[offset] ^ this.checksum);
			this.checksum = (ushort)((int)(this.checksum >> 8) & 255);
			this.checksum = (ushort)((int)this.checksum ^ (int)Crc16Calculator.table[(int)b]);
			offset += 1L;
		}
		return this.checksum;
	}
}
