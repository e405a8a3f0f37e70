/*
 * Reads a 32-bit packed word, then a header and a Record, and exposes the word as bit fields. The
 * fields are bits 0–3, 4–7, single bits 8 and 9, bits 10–13, single bits 14 to 18, bits 19–20 and
 * bits 21–31. Each setter clears only its own field and masks the value to that field's width, so
 * oversized values are cut off without error.
 */
using System.IO;

internal struct Flags
{
	public uint header;

	public Record payload;

	private uint bits;

	public uint GetLowBits()
	{
		return bits & 0xFu;
	}

	public void SetLowBits(uint value)
	{
		// For example, bits 0x1234 with SetLowBits(0x1F) keeps 0x1230 and adds 0xF, giving 0x123F.
		// Only the low 32 bits of the 64-bit mask survive the cast.
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFF0uL) | (value & 0xFu));
	}

	public uint GetMidBits()
	{
		return (bits & 0xF0u) >> 4;
	}

	public void SetMidBits(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFF0FuL) | ((value << 4) & 0xF0u));
	}

	public uint GetBit8()
	{
		return (bits & 0x100u) >> 8;
	}

	public void SetBit8(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFEFFuL) | ((value << 8) & 0x100u));
	}

	public uint GetBit9()
	{
		return (bits & 0x200u) >> 9;
	}

	public void SetBit9(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFDFFuL) | ((value << 9) & 0x200u));
	}

	public uint GetBits10To13()
	{
		return (bits & 0x3C00u) >> 10;
	}

	public void SetBits10To13(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFC3FFuL) | ((value << 10) & 0x3C00u));
	}

	public uint GetBit14()
	{
		return (bits & 0x4000u) >> 14;
	}

	public void SetBit14(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFBFFFuL) | ((value << 14) & 0x4000u));
	}

	public uint GetBit15()
	{
		return (bits & 0x8000u) >> 15;
	}

	public void SetBit15(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFF7FFFuL) | ((value << 15) & 0x8000u));
	}

	public uint GetBit16()
	{
		return (bits & 0x10000u) >> 16;
	}

	public void SetBit16(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFEFFFFuL) | ((value << 16) & 0x10000u));
	}

	public uint GetBit17()
	{
		return (bits & 0x20000u) >> 17;
	}

	public void SetBit17(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFDFFFFuL) | ((value << 17) & 0x20000u));
	}

	public uint GetBit18()
	{
		return (bits & 0x40000u) >> 18;
	}

	public void SetBit18(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFBFFFFuL) | ((value << 18) & 0x40000u));
	}

	public uint GetBits19To20()
	{
		return (bits & 0x180000u) >> 19;
	}

	public void SetBits19To20(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFE7FFFFuL) | ((value << 19) & 0x180000u));
	}

	public uint GetHighBits()
	{
		// The cast applies before the shift, so this yields the top 11 bits, from 0 to 2047.
		return (uint)(bits & 0xFFFFFFFFFFE00000uL) >> 21;
	}

	public void SetHighBits(uint value)
	{
		// The shift is done in uint, so bits of value above bit 10 are lost before the mask.
		bits = (uint)((bits & 0x1FFFFFu) | ((value << 21) & 0xFFFFFFFFFFE00000uL));
	}

	public Flags Read(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		header = reader.ReadUInt32();
		payload = new Record().ReadFrom(reader);
		return this;
	}
}
