/// <summary>
/// Decodes bits from a payload read backwards from its end, using one probability taken from the
/// header. TryReadHeader must run first. It reads that probability and the payload size, then
/// InitializeBuffer seeds the state from the last one to three payload bytes. DecodeBit refills the
/// state a byte at a time from lower offsets, and ReadBits chains bits most significant first.
/// </summary>
internal sealed class RangeDecoder : Metrics, BitSource
{
	private ByteCursor buffer;

	private int offset;

	private uint state;

	private byte probabilityZero;

	public bool TryReadHeader(ByteReader reader)
	{
		ResetRange();
		if (!reader.Read(out probabilityZero))
		{
			return NumericHelpers.AlwaysFalse();
		}
		uint size;
		// A reader whose base offset is below 22 stores the size as a plain value; any other
		// reader uses the compressed integer form.
		if (reader.GetBaseOffset() < 22)
		{
			if (!reader.Read(out size))
			{
				return NumericHelpers.AlwaysFalse();
			}
		}
		else if (!U3dIntegerDecoder.ReadCompressedUInt(out size, reader))
		{
			return NumericHelpers.AlwaysFalse();
		}
		// The size is checked against the remaining bytes before the payload is handed over and
		// skipped.
		if (size > reader.Remaining())
		{
			return NumericHelpers.AlwaysFalse();
		}
		if (InitializeBuffer(reader.GetBuffer() + reader.Position(), (int)size) != 0)
		{
			return NumericHelpers.AlwaysFalse();
		}
		reader.Skip((int)size);
		return true;
	}

	private int InitializeBuffer(ByteCursor data, int length)
	{
		if (length < 1)
		{
			return 1;
		}
		buffer = data;
		// The top two bits of the last byte choose how many trailing bytes hold the initial state.
		// A value of 0 keeps 6 bits of one byte, 1 keeps 14 bits of two, 2 keeps 22 bits of three,
		// and 3 is rejected.
		switch (data[length - 1] >> 6)
		{
		case 0:
			offset = length - 1;
			state = (uint)(data[offset] & 0x3F);
			break;
		case 1:
			if (length < 2)
			{
				return 1;
			}
			offset = length - 2;
			state = buffer.ReadUInt16(offset) & 0x3FFFu;
			break;
		case 2:
			if (length < 3)
			{
				return 1;
			}
			offset = length - 3;
			state = buffer.ReadUInt32(offset) & 0x3FFFFFu;
			break;
		default:
			return 1;
		}
		// The state is biased by 4096 and must stay below 1048576. For example, a final byte 0x05
		// gives 5 + 4096 = 4101.
		state += 4096;
		if (state >= 1048576)
		{
			return 1;
		}
		return 0;
	}

	private bool DecodeBit(int probability)
	{
		int complement = 256 - probability;
		// Once the state falls under 4096 and earlier bytes remain, one more byte is shifted in
		// and the cursor moves towards the start.
		if (state < 4096 && offset > 0)
		{
			state = state * 256 + buffer[--offset];
		}
		uint current = state;
		uint quotient = current / 256;
		uint remainder = current & 0xFF;
		uint product = (uint)(quotient * complement);
		// For probability 64 the complement is 192. A state of 5000 gives quotient 19 and
		// remainder 136, which is below 192, so the bit is true and the state becomes 19*192+136 =
		// 3784.
		bool flag = remainder < complement;
		if (flag)
		{
			state = product + remainder;
		}
		else
		{
			state = (uint)(current - product - complement);
		}
		return flag;
	}

	public bool DecodeDefaultBit()
	{
		return DecodeBit(probabilityZero);
	}

	public uint ReadBits(int count)
	{
		uint num = 0u;
		for (; count > 0; count--)
		{
			// Decoded bits true, false, true yield 5. A count of zero returns 0.
			num = (num << 1) + (DecodeDefaultBit() ? 1u : 0u);
		}
		return num;
	}

	public void Finish()
	{
	}

	public void ResetRange()
	{
		// This is the same 4096 bias that InitializeBuffer adds to its seed.
		state = 4096u;
	}
}
