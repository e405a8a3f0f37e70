/*
 * Computes CRC-32 checksums with a 256-entry lookup table built from the given polynomial, feeding
 * bytes into one running register that starts as all ones and is complemented when read. With
 * reverseBits set, the table is stored bit-reversed and the register shifts left, taking each byte
 * at its top end; otherwise it shifts right. The register carries over between calls, so Reset
 * must run before an unrelated checksum, because ComputeAndCopy clears only the byte count.
 * CombineCrc extends the current checksum as if a further block with a known CRC and length had
 * followed.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

[Guid("EBC25CF6-9120-4283-B972-0E5520D0000C")]
[ComVisible(true)]
[ClassInterface(ClassInterfaceType.AutoDispatch)]
internal sealed class Crc32Calculator3
{
	private uint polynomial;
	private long totalBytesRead;
	private bool reverseBits;
	private uint[] crcTable;
	private uint register = uint.MaxValue;

	public Crc32Calculator3(int polynomial, bool reverseBits)
	{
		this.reverseBits = reverseBits;
		this.polynomial = (uint)polynomial;
		GenerateLookupTable();
	}

	public long GetTotalLength()
	{
		return totalBytesRead;
	}

	public int GetCrc32()
	{
		return (int)(~register);
	}

	public int ComputeFromStream(Stream input)
	{
		return ComputeAndCopy(input, null);
	}

	public int ComputeAndCopy(Stream input, Stream output)
	{
		if (input == null)
		{
			throw new Exception("The input stream must not be null.");
		}
		byte[] buffer = new byte[8192];
		int bufferSize = 8192;
		totalBytesRead = 0L;
		int count = input.Read(buffer, 0, bufferSize);
		if (output != null)
		{
			output.Write(buffer, 0, count);
		}
		while (count > 0)
		{
			UpdateBlock(buffer, 0, count);
			count = input.Read(buffer, 0, bufferSize);
			if (output != null)
			{
				output.Write(buffer, 0, count);
			}
		}
		return (int)(~register);
	}

	public int UpdateWithByte(int crc, byte value)
	{
		return UpdateTable((uint)crc, value);
	}

	/// <summary>
	/// Stateless single-byte step in the right-shifting form: it neither reads nor changes the
	/// register, so callers must thread the returned value themselves.
	/// </summary>
	internal int UpdateTable(uint crc, byte value)
	{
		return (int)(crcTable[(crc ^ value) & 0xFF] ^ (crc >> 8));
	}

	public void UpdateBlock(byte[] block, int offset, int count)
	{
		if (block == null)
		{
			throw new Exception("The data buffer must not be null.");
		}
		for (int i = 0; i < count; i++)
		{
			int index = offset + i;
			byte value = block[index];
			if (reverseBits)
			{
				uint tableIndex = (register >> 24) ^ value;
				register = (register << 8) ^ crcTable[tableIndex];
			}
			else
			{
				uint tableIndex = (register & 0xFF) ^ value;
				register = (register >> 8) ^ crcTable[tableIndex];
			}
		}
		// Only UpdateBlock adds to the length total; UpdateByte and UpdateRepeated leave it
		// unchanged.
		totalBytesRead += count;
	}

	public void UpdateByte(byte value)
	{
		if (reverseBits)
		{
			uint tableIndex = (register >> 24) ^ value;
			register = (register << 8) ^ crcTable[tableIndex];
		}
		else
		{
			uint tableIndex = (register & 0xFF) ^ value;
			register = (register >> 8) ^ crcTable[tableIndex];
		}
	}

	/// <summary>
	/// Feeds the same byte repeatCount times; a zero or negative count leaves the register
	/// unchanged.
	/// </summary>
	public void UpdateRepeated(byte value, int repeatCount)
	{
		while (repeatCount-- > 0)
		{
			if (reverseBits)
			{
				uint tableIndex = (register >> 24) ^ value;
				register = (register << 8) ^ crcTable[(tableIndex >= 0) ? tableIndex : (tableIndex + 256)];
			}
			else
			{
				uint tableIndex = (register & 0xFF) ^ value;
				register = (register >> 8) ^ crcTable[(tableIndex >= 0) ? tableIndex : (tableIndex + 256)];
			}
		}
	}

	private static uint ReverseBits(uint value)
	{
		uint result = value;
		// Swaps adjacent bits, then bit pairs, then nibbles, and finally reverses the byte order,
		// giving the full 32-bit reversal.
		result = ((result & 0x55555555u) << 1) | ((result >> 1) & 0x55555555);
		result = ((result & 0x33333333u) << 2) | ((result >> 2) & 0x33333333);
		result = ((result & 0xF0F0F0F) << 4) | ((result >> 4) & 0xF0F0F0F);
		return (result << 24) | ((result & 0xFF00u) << 8) | ((result >> 8) & 0xFF00u) | (result >> 24);
	}

	private static byte ReverseBitsInByte(byte value)
	{
		int spread = value * 131586;
		uint mask = 17055760u;
		uint low = (uint)spread & mask;
		uint high = (uint)(spread << 2) & (mask << 1);
		return (byte)((16781313u * (low + high)) >> 24);
	}

	private void GenerateLookupTable()
	{
		crcTable = new uint[256];
		byte index = 0;
		// index is a byte, so it wraps from 255 back to 0 and ends the loop after all 256 entries.
		do
		{
			uint entry = index;
			for (byte bit = 8; bit > 0; bit--)
			{
				if ((entry & 1) == 1)
				{
					entry = (entry >> 1) ^ polynomial;
				}
				else
				{
					entry >>= 1;
				}
			}
			if (reverseBits)
			{
				crcTable[ReverseBitsInByte(index)] = ReverseBits(entry);
			}
			else
			{
				crcTable[index] = entry;
			}
			index++;
		}
		while (index != 0);
	}

	private uint Gf2MatrixTimes(uint[] matrix, uint vector)
	{
		uint sum = 0u;
		int row = 0;
		while (vector != 0)
		{
			if ((vector & 1) == 1)
			{
				sum ^= matrix[row];
			}
			vector >>= 1;
			row++;
		}
		return sum;
	}

	private void Gf2MatrixSquare(uint[] square, uint[] matrix)
	{
		for (int i = 0; i < 32; i++)
		{
			square[i] = Gf2MatrixTimes(matrix, matrix[i]);
		}
	}

	/// <summary>
	/// Uses the zero-padding matrix method also found in zlib. odd starts as the operator for one
	/// zero bit, and two squarings give the four-bit operator. The loop then squares on to 1, 2, 4…
	/// bytes, applying each operator whose bit is set in length. For length 3 (binary 11) it
	/// applies the one-byte operator, then the two-byte one. The shifted checksum is then XORed
	/// with crc, the checksum of the following block.
	/// </summary>
	public void CombineCrc(int crc, int length)
	{
		uint[] evenMatrix = new uint[32];
		uint[] oddMatrix = new uint[32];
		if (length == 0)
		{
			return;
		}
		uint otherCrc = (uint)crc;
		uint combined = ~register;
		uint[] odd = oddMatrix;
		uint[] even = evenMatrix;
		odd[0] = polynomial;
		uint row = 1u;
		for (int i = 1; i < 32; i++)
		{
			odd[i] = row;
			row <<= 1;
		}
		Gf2MatrixSquare(even, odd);
		Gf2MatrixSquare(odd, even);
		uint remaining = (uint)length;
		while (true)
		{
			Gf2MatrixSquare(even, odd);
			if ((remaining & 1) == 1)
			{
				combined = Gf2MatrixTimes(even, combined);
			}
			remaining >>= 1;
			if (remaining == 0)
			{
				break;
			}
			Gf2MatrixSquare(odd, even);
			if ((remaining & 1) == 1)
			{
				combined = Gf2MatrixTimes(odd, combined);
			}
			remaining >>= 1;
			if (remaining == 0)
			{
				break;
			}
		}
		combined ^= otherCrc;
		register = ~combined;
	}

	public void Reset()
	{
		register = uint.MaxValue;
	}
}
