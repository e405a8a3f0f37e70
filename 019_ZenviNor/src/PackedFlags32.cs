/*
 * Packs one 32-bit word as follows: one-bit flags in bits 0–4, a 4-bit field in bits 5–8, one-bit
 * flags in bits 9–12, and a 19-bit payload in bits 13–31. Each getter masks its slot and shifts it
 * down. Each setter clears its slot and ORs in the value shifted and masked to that slot, so it
 * never disturbs the other fields.
 */
using System.IO;

internal struct PackedFlags32
{
	private uint bits;

	public uint GetBit0()
	{
		return bits & 1u;
	}

	public void SetBit0(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFFEuL) | (value & 1u));
	}

	public uint GetBit1()
	{
		return (bits & 2u) >> 1;
	}

	public void SetBit1(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFFDuL) | ((value << 1) & 2));
	}

	public uint GetBit2()
	{
		return (bits & 4u) >> 2;
	}

	public void SetBit2(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFFBuL) | ((value << 2) & 4));
	}

	public uint GetBit3()
	{
		return (bits & 8u) >> 3;
	}

	public void SetBit3(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFF7uL) | ((value << 3) & 8));
	}

	public uint GetBit4()
	{
		return (bits & 0x10u) >> 4;
	}

	public void SetBit4(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFEFuL) | ((value << 4) & 0x10));
	}

	public uint GetField5()
	{
		return (bits & 0x1E0u) >> 5;
	}

	public void SetField5(uint value)
	{
		// Overflow is cut off rather than carried. For example, SetField5(0x1F) gives 0x3E0 after
		// the shift and 0x1E0 after the mask, so the field reads 0xF and bit 9 stays unchanged.
		bits = (uint)((bits & 0xFFFFFFFFFFFFFE1FuL) | ((value << 5) & 0x1E0));
	}

	public uint GetBit9()
	{
		return (bits & 0x200u) >> 9;
	}

	public void SetBit9(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFDFFuL) | ((value << 9) & 0x200));
	}

	public uint GetBit10()
	{
		return (bits & 0x400u) >> 10;
	}

	public void SetBit10(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFBFFuL) | ((value << 10) & 0x400));
	}

	public uint GetBit11()
	{
		return (bits & 0x800u) >> 11;
	}

	public void SetBit11(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFF7FFuL) | ((value << 11) & 0x800));
	}

	public uint GetBit12()
	{
		return (bits & 0x1000u) >> 12;
	}

	public void SetBit12(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFEFFFuL) | ((value << 12) & 0x1000));
	}

	public uint GetHighPayload()
	{
		// Yields the top 19 bits. For example, a word of 0xFFFFFFFF returns 0x7FFFF.
		return (uint)(bits & 0xFFFFFFFFFFFFE000uL) >> 13;
	}

	public void SetHighPayload(uint value)
	{
		bits = (uint)((bits & 0x1FFFu) | ((value << 13) & 0xFFFFFFFFFFFFE000uL));
	}

	/// <summary>
	/// BinaryReader reads the four bytes little-endian. Because this is a struct, the method
	/// updates the receiver and returns a separate copy, so changes to the returned value do not
	/// reach the original.
	/// </summary>
	public PackedFlags32 ReadFrom(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		return this;
	}
}
