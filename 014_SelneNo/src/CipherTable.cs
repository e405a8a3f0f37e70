/// <summary>
/// Computes a table-driven reflected CRC over bytes. The static constructor builds a 256-entry
/// lookup table once. UpdateBytes folds buffers into the running crc field and the byte count.
/// ComputeStreamCopy reads a stream in 8192-byte blocks through UpdateBytes and can copy each block
/// to a second stream. Results are reported as the bitwise complement of the running value.
/// </summary>
internal sealed class CipherTable
{
	private long totalBytes;

	private static uint[] table;

	private uint crc = uint.MaxValue;

	static CipherTable()
	{
		// Polynomial XORed in whenever the bit shifted out is 1; each table entry is its index
		// after eight such shift steps.
		uint num = 3988292384u;
		table = new uint[256];
		for (uint num2 = 0u; num2 < 256; num2++)
		{
			uint num3 = num2;
			for (uint num4 = 8u; num4 > 0; num4--)
			{
				if ((num3 & 1) == 1)
				{
					num3 = (num3 >> 1) ^ num;
				}
				else
				{
					num3 >>= 1;
				}
			}
			table[num2] = num3;
		}
	}

	public long GetTotalBytes()
	{
		return totalBytes;
	}

	public int GetCrcValue()
	{
		return (int)(~crc);
	}

	public int ComputeStream(System.IO.Stream instream)
	{
		return ComputeStreamCopy(instream, null);
	}

	public int ComputeStreamCopy(System.IO.Stream instream, System.IO.Stream inStream2)
	{
		if (instream == null)
		{
			throw new CodecException2(StringDecoder.DecodeString(312529942));
		}
		byte[] array = new byte[8192];
		int num = 8192;
		totalBytes = 0L;
		int num2 = instream.Read(array, 0, num);
		if (inStream2 != null)
		{
			inStream2.Write(array, 0, num2);
		}
		while (num2 > 0)
		{
			UpdateBytes(array, 0, num2);
			num2 = instream.Read(array, 0, num);
			if (inStream2 != null)
			{
				inStream2.Write(array, 0, num2);
			}
		}
		return (int)(~crc);
	}

	public int UpdateByte(int b, byte c)
	{
		return CrcStep((uint)b, c);
	}

	internal static int CrcStep(uint a, byte b)
	{
		// Works only on the caller's state; it changes neither crc nor totalBytes and applies no
		// final complement.
		return (int)(table[(int)((uint)b ^ a) & 0xFFu] ^ (a >> 8));
	}

	public void UpdateBytes(byte[] buf, int index, int count)
	{
		if (buf == null)
		{
			throw new CodecException2(StringDecoder.DecodeString(312530895));
		}
		for (int i = 0; i < count; i++)
		{
			int num = index + i;
			// Example: with crc at uint.MaxValue and byte 0x00, the index is 0xFF and crc becomes
			// 0x00FFFFFF XOR table[255].
			crc = (crc >> 8) ^ table[buf[num] ^ (crc & 0xFF)];
		}
		totalBytes += count;
	}
}
