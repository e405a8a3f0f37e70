/// <summary>
/// Packs bits and bytes into a growable array, filling each byte from its lowest bit upward. A byte
/// index and a bit index (0–7), shared by all write methods, mark where the next bit goes. The bit
/// writers advance both indexes, while WriteInt32, WriteInt32At and AdvanceBytes work in whole
/// bytes and ignore the bit index. Of the write methods, only WriteBitArray grows the array itself;
/// the others rely on EnsureCapacity or EnsureCapacityFor being called first.
/// </summary>
sealed class BitWriter
{
	private byte[] buffer;
	private int bytePosition;
	private int bitPosition;

	public BitWriter(int initialSize)
	{
		buffer = new byte[initialSize];
	}

	/// <summary>
	/// Returns the live array, which can be longer than the written data (GetBytePosition gives the
	/// count of whole bytes). When the writer grows, it replaces this array instead of resizing it.
	/// </summary>
	public byte[] GetBuffer()
	{
		return buffer;
	}

	public int GetBytePosition()
	{
		return bytePosition;
	}

	public int GetBitPosition()
	{
		return bitPosition;
	}

	public void AdvanceBytes(int count)
	{
		bytePosition += count;
	}

	public void WriteBit(bool bit)
	{
		if (bit)
		{
			// Bits are only ORed in, so a false bit keeps whatever the byte already holds; this
			// depends on the zeroed bytes of a new or grown array.
			buffer[bytePosition] |= (byte)(1 << bitPosition);
		}
		if (bitPosition == 7)
		{
			bytePosition++;
			bitPosition = 0;
		}
		else
		{
			bitPosition++;
		}
	}

	public void WriteBitArray(byte[] bits)
	{
		for (int i = 0; i < bits.Length; i++)
		{
			// Any nonzero entry writes 1, and unlike WriteBit a zero entry clears the bit, so
			// earlier contents are overwritten.
			if (bits[i] > 0)
			{
				buffer[bytePosition] |= (byte)(1 << bitPosition);
			}
			else
			{
				buffer[bytePosition] &= (byte)~(1 << bitPosition);
			}
			if (bitPosition == 7)
			{
				bytePosition++;
				if (bytePosition >= buffer.Length)
				{
					Grow();
				}
				bitPosition = 0;
			}
			else
			{
				bitPosition++;
			}
		}
	}

	public void WriteUnaligned24(int value)
	{
		int remainder = value;

		buffer[bytePosition] |= (byte)(remainder << bitPosition);
		remainder >>= 8 - bitPosition;
		bytePosition++;

		buffer[bytePosition] = (byte)remainder;
		remainder >>= 8;
		bytePosition++;

		buffer[bytePosition] = (byte)remainder;
	}

	public void WriteUnaligned32(int value)
	{
		if (bitPosition == 0)
		{
			buffer[bytePosition] = (byte)value;
			buffer[bytePosition + 1] = (byte)(value >> 8);
			buffer[bytePosition + 2] = (byte)(value >> 16);
			buffer[bytePosition + 3] = (byte)(value >> 24);

			bytePosition += 4;
			return;
		}

		buffer[bytePosition] |= (byte)(value << bitPosition);
		// Shift binds looser than subtraction, so this is value >> (8 - bitPosition). For example,
		// at bitPosition 3 the current byte takes bits 0–4 in its top five places, and the next
		// three bytes hold bits 5–12, 13–20 and 21–28. The fifth byte gets bits 29–31 through an
		// unsigned shift, and bitPosition stays 3.
		buffer[bytePosition + 1] = (byte)(value >> 8 - bitPosition);
		buffer[bytePosition + 2] = (byte)(value >> 16 - bitPosition);
		buffer[bytePosition + 3] = (byte)(value >> 24 - bitPosition);
		bytePosition += 4;
		buffer[bytePosition] = (byte)((uint)value >> 32 - bitPosition);
	}

	public void AlignToByte()
	{
		bytePosition++;
		bitPosition = 0;
	}

	public void WriteInt32(int value)
	{
		buffer[bytePosition] = (byte)value;
		buffer[bytePosition + 1] = (byte)(value >> 8);
		buffer[bytePosition + 2] = (byte)(value >> 16);
		buffer[bytePosition + 3] = (byte)(value >> 24);
		bytePosition += 4;
	}

	public void WriteInt32At(int value, int offset)
	{
		buffer[offset] = (byte)value;
		buffer[offset + 1] = (byte)(value >> 8);
		buffer[offset + 2] = (byte)(value >> 16);
		buffer[offset + 3] = (byte)(value >> 24);
	}

	public void EnsureCapacity()
	{
		if (bytePosition + 4 > buffer.Length)
		{
			Grow();
		}
	}

	public void EnsureCapacityFor(int count)
	{
		if (bytePosition + count > buffer.Length)
		{
			Grow();
		}
	}

	public void Reset()
	{
		bytePosition = 0;
	}

	private void Grow()
	{
		byte[] newBuffer = new byte[buffer.Length << 1];
		System.Buffer.BlockCopy(buffer, 0, newBuffer, 0, buffer.Length);
		buffer = newBuffer;
	}
}
