/*
 * Packs one 32-bit word into named bit fields: single bits at 0–4, 8, 9, 16–22, 30 and 31, and
 * multi-bit fields at 5–7, 10–12, 13–15 and 23–29, which together cover all 32 bits. Each setter
 * clears its own field, shifts the value into place and masks it, so high bits beyond the field's
 * width are dropped and the other fields stay unchanged. Each getter masks its field and shifts it
 * back down to start at bit 0. ReadFlags replaces the whole word at once.
 */
using System.IO;

internal struct BitFlags323
{
	/// <summary>
	/// Backing word for every field; a default struct reads zero from each getter.
	/// </summary>
	private uint bits;

	public uint GetFlag0()
	{
		return bits & 1u;
	}

	public void SetFlag0(uint value)
	{
		// The clearing mask is a 64-bit constant, so the word is widened to ulong and then cast
		// back; only the low 32 bits are kept.
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFFFFFEuL) | ((ulong)value & 1uL));
	}

	public uint GetFlag1()
	{
		return (bits & 2) >> 1;
	}

	public void SetFlag1(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFFFFFDuL) | (((ulong)value << 1) & 2uL));
	}

	public uint GetFlag2()
	{
		return (bits & 4) >> 2;
	}

	public void SetFlag2(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFFFFFBuL) | (((ulong)value << 2) & 4uL));
	}

	public uint GetFlag3()
	{
		return (bits & 8) >> 3;
	}

	public void SetFlag3(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFFFFF7uL) | (((ulong)value << 3) & 8uL));
	}

	public uint GetFlag4()
	{
		return (bits & 0x10) >> 4;
	}

	public void SetFlag4(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFFFFEFuL) | (((ulong)value << 4) & 0x10uL));
	}

	public uint GetFlags5To7()
	{
		return (bits & 0xE0) >> 5;
	}

	public void SetFlags5To7(uint value)
	{
		// Example: value 9 (binary 1001) shifted by 5 is 0x120, and masking with 0xE0 keeps 0x20,
		// so the field reads back as 1 and bit 8 stays as it was.
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFFFF1FuL) | (((ulong)value << 5) & 0xE0uL));
	}

	public uint GetFlag8()
	{
		return (bits & 0x100) >> 8;
	}

	public void SetFlag8(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFFFEFFuL) | (((ulong)value << 8) & 0x100uL));
	}

	public uint GetFlag9()
	{
		return (bits & 0x200) >> 9;
	}

	public void SetFlag9(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFFFDFFuL) | (((ulong)value << 9) & 0x200uL));
	}

	public uint GetFlags10To12()
	{
		return (bits & 0x1C00) >> 10;
	}

	public void SetFlags10To12(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFFE3FFuL) | (((ulong)value << 10) & 0x1C00uL));
	}

	public uint GetFlags13To15()
	{
		return (bits & 0xE000) >> 13;
	}

	public void SetFlags13To15(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFF1FFFuL) | (((ulong)value << 13) & 0xE000uL));
	}

	public uint GetFlag16()
	{
		return (bits & 0x10000) >> 16;
	}

	public void SetFlag16(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFEFFFFuL) | (((ulong)value << 16) & 0x10000uL));
	}

	public uint GetFlag17()
	{
		return (bits & 0x20000) >> 17;
	}

	public void SetFlag17(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFDFFFFuL) | (((ulong)value << 17) & 0x20000uL));
	}

	public uint GetFlag18()
	{
		return (bits & 0x40000) >> 18;
	}

	public void SetFlag18(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFBFFFFuL) | (((ulong)value << 18) & 0x40000uL));
	}

	public uint GetFlag19()
	{
		return (bits & 0x80000) >> 19;
	}

	public void SetFlag19(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFF7FFFFuL) | (((ulong)value << 19) & 0x80000uL));
	}

	public uint GetFlag20()
	{
		return (bits & 0x100000) >> 20;
	}

	public void SetFlag20(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFEFFFFFuL) | (((ulong)value << 20) & 0x100000uL));
	}

	public uint GetFlag21()
	{
		return (bits & 0x200000) >> 21;
	}

	public void SetFlag21(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFDFFFFFuL) | (((ulong)value << 21) & 0x200000uL));
	}

	public uint GetFlag22()
	{
		return (bits & 0x400000) >> 22;
	}

	public void SetFlag22(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFBFFFFFuL) | (((ulong)value << 22) & 0x400000uL));
	}

	public uint GetFlags23To29()
	{
		return (bits & 0x3F800000) >> 23;
	}

	public void SetFlags23To29(uint value)
	{
		// Seven-bit field taking 0–127; value 128 shifts onto bit 30, the mask removes it, and the
		// field stores 0.
		bits = (uint)((ulong)(bits & 0xFFFFFFFFC07FFFFFuL) | (((ulong)value << 23) & 0x3F800000uL));
	}

	public uint GetFlag30()
	{
		return (bits & 0x40000000) >> 30;
	}

	public void SetFlag30(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFBFFFFFFFuL) | (((ulong)value << 30) & 0x40000000uL));
	}

	public uint GetFlag31()
	{
		// The 64-bit mask keeps only bit 31 of the 32-bit word, so the shift yields 0 or 1.
		return (uint)(bits & 0xFFFFFFFF80000000uL) >> 31;
	}

	public void SetFlag31(uint value)
	{
		// Shifted in 64 bits, value's higher bits land above bit 31 and pass the mask, but the
		// cast to uint drops them, so only bit 0 of value is stored.
		bits = (uint)((ulong)(bits & 0x7FFFFFFF) | (((ulong)value << 31) & 0xFFFFFFFF80000000uL));
	}

	public BitFlags323 ReadFlags(BinaryReader reader)
	{
		// Consumes four bytes, little-endian as BinaryReader reads them; the struct returned is a
		// copy, so later edits to it leave this instance unchanged.
		bits = reader.ReadUInt32();
		return this;
	}
}
