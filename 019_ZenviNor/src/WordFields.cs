/*
 * Reads two 32-bit words and exposes the first as bit fields: 4-bit fields at 0–3, 4–7 and 10–13,
 * single bits at 8, 9, 14 and 21–26, 3-bit fields at 15–17 and 18–20, and a 5-bit field at 27–31,
 * covering all 32 bits. Each setter clears its field, shifts the value into place and masks it, so
 * bits beyond the field's width are dropped and neighbouring fields are untouched. The second word
 * is kept whole as a public field.
 */
using System.IO;

internal struct WordFields
{
	private uint bits;

	/// <summary>
	/// Unpacked public word; ReadWords fills it from the four bytes after the packed word.
	/// </summary>
	public uint SecondWord;

	public uint GetLow4()
	{
		return bits & 0xFu;
	}

	public void SetLow4(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFFFFF0uL) | ((ulong)value & 0xFuL));
	}

	public uint GetBits4To7()
	{
		return (bits & 0xF0) >> 4;
	}

	public void SetBits4To7(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFFFF0FuL) | (((ulong)value << 4) & 0xF0uL));
	}

	public uint GetBit8()
	{
		return (bits & 0x100) >> 8;
	}

	public void SetBit8(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFFFEFFuL) | (((ulong)value << 8) & 0x100uL));
	}

	public uint GetBit9()
	{
		return (bits & 0x200) >> 9;
	}

	public void SetBit9(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFFFDFFuL) | (((ulong)value << 9) & 0x200uL));
	}

	public uint GetBits10To13()
	{
		return (bits & 0x3C00) >> 10;
	}

	public void SetBits10To13(uint value)
	{
		// Example: value 19 (0x13) shifted by 10 is 0x4C00; the mask keeps 0xC00, so the field
		// reads back as 3 and bit 14 stays as it was.
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFFC3FFuL) | (((ulong)value << 10) & 0x3C00uL));
	}

	public uint GetBit14()
	{
		return (bits & 0x4000) >> 14;
	}

	public void SetBit14(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFFBFFFuL) | (((ulong)value << 14) & 0x4000uL));
	}

	public uint GetBits15To17()
	{
		return (uint)(bits & 0x38000) >> 15;
	}

	public void SetBits15To17(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFC7FFFuL) | (((ulong)value << 15) & 0x38000uL));
	}

	public uint GetBits18To20()
	{
		return (bits & 0x1C0000) >> 18;
	}

	public void SetBits18To20(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFE3FFFFuL) | (((ulong)value << 18) & 0x1C0000uL));
	}

	public uint GetBit21()
	{
		return (bits & 0x200000) >> 21;
	}

	public void SetBit21(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFDFFFFFuL) | (((ulong)value << 21) & 0x200000uL));
	}

	public uint GetBit22()
	{
		return (bits & 0x400000) >> 22;
	}

	public void SetBit22(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFBFFFFFuL) | (((ulong)value << 22) & 0x400000uL));
	}

	public uint GetBit23()
	{
		return (bits & 0x800000) >> 23;
	}

	public void SetBit23(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFF7FFFFFuL) | (((ulong)value << 23) & 0x800000uL));
	}

	public uint GetBit24()
	{
		return (bits & 0x1000000) >> 24;
	}

	public void SetBit24(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFEFFFFFFuL) | (((ulong)value << 24) & 0x1000000uL));
	}

	public uint GetBit25()
	{
		return (bits & 0x2000000) >> 25;
	}

	public void SetBit25(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFDFFFFFFuL) | (((ulong)value << 25) & 0x2000000uL));
	}

	public uint GetBit26()
	{
		return (bits & 0x4000000) >> 26;
	}

	public void SetBit26(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFBFFFFFFuL) | (((ulong)value << 26) & 0x4000000uL));
	}

	public uint GetBits27To31()
	{
		// The 64-bit mask keeps only bits 27–31 of the 32-bit word, so the shift gives 0–31.
		return (uint)(bits & 0xFFFFFFFFF8000000uL) >> 27;
	}

	public void SetBits27To31(uint value)
	{
		// Shifting in 64 bits lets value's high bits pass the mask above bit 31; the cast to uint
		// drops them, so only the low five bits of value are stored.
		bits = (uint)((ulong)(bits & 0x7FFFFFF) | (((ulong)value << 27) & 0xFFFFFFFFF8000000uL));
	}

	public WordFields ReadWords(BinaryReader reader)
	{
		// The packed word is read before SecondWord, eight bytes in all; a stream that ends early
		// makes ReadUInt32 throw EndOfStreamException. The returned struct is a copy.
		bits = reader.ReadUInt32();
		SecondWord = reader.ReadUInt32();
		return this;
	}
}
