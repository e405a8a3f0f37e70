/*
 * Reads a byte array field by field with a single forward cursor, and can optionally check and
 * skip a leading magic prefix first. Every field starts with a big-endian 32-bit length that says
 * how many bytes follow. The readers differ in how they check and trim those bytes: raw bytes,
 * ASCII or UTF-8 text, a skipped block, a padded block, or a minimally encoded number. Any failed
 * check throws.
 */
using System;
using System.Text;

internal sealed class ByteStreamReader
{
	internal ByteStreamReader(byte[] magic, byte[] data)
	{
		this.buffer = data;
		// The magic bytes must equal the first bytes of data exactly; the cursor then starts just
		// past them.
		for (int i = 0; i != magic.Length; i++)
		{
			if (magic[i] != data[i])
			{
				throw new ArgumentException(StringTable2.Lookup(-2077770828));
			}
		}
		this.position += magic.Length;
	}

	internal ByteStreamReader(byte[] data)
	{
		this.buffer = data;
	}

	public int ReadInt32()
	{
		// Four bytes must remain. With a 10-byte buffer, position 7 throws because 7 > 6.
		if (this.position > this.buffer.Length - 4)
		{
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077770793));
		}
		uint value = EndianBitConverter.ReadUInt32BigEndianAt(this.buffer, this.position);
		this.position += 4;
		// Lengths of 0x80000000 and above come back negative.
		return (int)value;
	}

	public string ReadAsciiString()
	{
		return Encoding.ASCII.GetString(this.ReadBytes());
	}

	public string ReadUtf8String()
	{
		return Encoding.UTF8.GetString(this.ReadBytes());
	}

	public byte[] ReadBytes()
	{
		int length = this.ReadInt32();
		if (length == 0)
		{
			// A zero length returns the shared empty array instead of allocating.
			return ByteArrayHelper.achv;
		}
		// The check subtracts length from Length instead of adding it to position, so no int
		// overflow occurs there.
		if (this.position > this.buffer.Length - length)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077770775));
		}
		int startIndex = this.position;
		this.position += length;
		// achz receives start and end offsets, not a count.
		return ByteArrayHelper.achz(this.buffer, startIndex, this.position);
	}

	public void SkipBlock()
	{
		int length = this.ReadInt32();
		// Unlike ReadBytes, SkipBlock also rejects negative lengths.
		if (length < 0 || this.position > this.buffer.Length - length)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077770775));
		}
		this.position += length;
	}

	public byte[] ReadBlock8()
	{
		return this.ReadAlignedBlock(8);
	}

	/// <summary>
	/// The length must be a multiple of blockSize. If the last byte p lies between 1 and
	/// blockSize-1, the block must end with bytes 1, 2, …, p, and those p bytes are cut off. For
	/// example, with size 8 and a block ending 01 02 03, the last byte is 3 and five bytes are
	/// returned. A last byte of 0, or of blockSize or more, leaves the block untouched.
	/// </summary>
	public byte[] ReadAlignedBlock(int blockSize)
	{
		int length = this.ReadInt32();
		if (length == 0)
		{
			return ByteArrayHelper.achv;
		}
		if (this.position > this.buffer.Length - length)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077770775));
		}
		int remainder = length % blockSize;
		if (remainder != 0)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077771255));
		}
		int start = this.position;
		this.position += length;
		int end = this.position;
		if (length > 0)
		{
			int padding = (int)(this.buffer[this.position - 1] & 255);
			if (0 < padding && padding < blockSize)
			{
				end -= padding;
				int expected = 1;
				int index = end;
				while (expected <= padding)
				{
					if (expected != (int)(this.buffer[index] & 255))
					{
						throw new InvalidOperationException(StringTable2.Lookup(-2077771213));
					}
					expected++;
					index++;
				}
			}
		}
		return ByteArrayHelper.achz(this.buffer, start, end);
	}

	public BigNumber ReadSizedBytes()
	{
		int length = this.ReadInt32();
		// Bounds are checked before the zero-length case, so an empty field still needs its length
		// to fit.
		if (this.position > this.buffer.Length - length)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077771173));
		}
		if (length == 0)
		{
			return BigNumber.axic;
		}
		// A lone zero byte is a non-minimal zero and is rejected.
		if (length == 1 && this.buffer[this.position] == 0)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077771143));
		}
		// The expression is 0x00 when the second byte is below 0x80 and 0xFF otherwise. A first
		// byte that only repeats the sign of the next byte is therefore redundant, and the field
		// is rejected.
		if (length > 1 && this.buffer[this.position] == (byte)(-(this.buffer[this.position + 1] >> 7)))
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077771119));
		}
		int start = this.position;
		this.position += length;
		return new BigNumber(this.buffer, start, length);
	}

	public BigNumber ReadNonNegativeBlob()
	{
		BigNumber value = this.ReadSizedBytes();
		// Values whose axjm() is below zero are refused.
		if (value.axjm() < 0)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077771100));
		}
		return value;
	}

	public bool HasMore()
	{
		return this.position < this.buffer.Length;
	}

	private readonly byte[] buffer;

	private int position;
}
