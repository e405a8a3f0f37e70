/*
 * Packs fourteen one-bit fields (bits 0–13) and one 15-bit field (bits 14–28) into a single 32-bit
 * word, with a getter and setter for each. Every setter clears only its own bits and merges in the
 * masked new value, so the other fields are kept. The whole word can be loaded from a binary
 * stream with ReadFrom.
 */
using System.IO;

internal struct BitFlags
{
	/// <summary>
	/// Bits 29–31 have no accessor; setters keep them as they are, and only ReadFrom changes them.
	/// </summary>
	private uint bits;

	public uint GetBit0()
	{
		return bits & 1u;
	}

	public void SetBit0(uint value)
	{
		// Only the low bit of value is kept, so SetBit0(2) stores 0 rather than 1.
		bits = (bits & 0xFFFFFFFE) | (value & 1);
	}

	public uint GetBit1()
	{
		return (bits & 2u) >> 1;
	}

	public void SetBit1(uint value)
	{
		bits = (bits & 0xFFFFFFFD) | ((value << 1) & 2);
	}

	public uint GetBit2()
	{
		return (bits & 4u) >> 2;
	}

	public void SetBit2(uint value)
	{
		bits = (bits & 0xFFFFFFFB) | ((value << 2) & 4);
	}

	public uint GetBit3()
	{
		return (bits & 8u) >> 3;
	}

	public void SetBit3(uint value)
	{
		bits = (bits & 0xFFFFFFF7) | ((value << 3) & 8);
	}

	public uint GetBit4()
	{
		return (bits & 0x10) >> 4;
	}

	public void SetBit4(uint value)
	{
		bits = (bits & 0xFFFFFFEF) | ((value << 4) & 0x10);
	}

	public uint GetBit5()
	{
		return (bits & 0x20) >> 5;
	}

	public void SetBit5(uint value)
	{
		bits = (bits & 0xFFFFFFDF) | ((value << 5) & 0x20);
	}

	public uint GetBit6()
	{
		return (bits & 0x40) >> 6;
	}

	public void SetBit6(uint value)
	{
		bits = (bits & 0xFFFFFFBF) | ((value << 6) & 0x40);
	}

	public uint GetBit7()
	{
		return (bits & 0x80) >> 7;
	}

	public void SetBit7(uint value)
	{
		bits = (bits & 0xFFFFFF7F) | ((value << 7) & 0x80);
	}

	public uint GetBit8()
	{
		return (bits & 0x100) >> 8;
	}

	public void SetBit8(uint value)
	{
		bits = (bits & 0xFFFFFEFF) | ((value << 8) & 0x100);
	}

	public uint GetBit9()
	{
		return (bits & 0x200) >> 9;
	}

	public void SetBit9(uint value)
	{
		bits = (bits & 0xFFFFFDFF) | ((value << 9) & 0x200);
	}

	public uint GetBit10()
	{
		return (bits & 0x400) >> 10;
	}

	public void SetBit10(uint value)
	{
		bits = (bits & 0xFFFFFBFF) | ((value << 10) & 0x400);
	}

	public uint GetBit11()
	{
		return (bits & 0x800) >> 11;
	}

	public void SetBit11(uint value)
	{
		bits = (bits & 0xFFFFF7FF) | ((value << 11) & 0x800);
	}

	public uint GetBit12()
	{
		return (bits & 0x1000) >> 12;
	}

	public void SetBit12(uint value)
	{
		bits = (bits & 0xFFFFEFFF) | ((value << 12) & 0x1000);
	}

	public uint GetBit13()
	{
		return (bits & 0x2000) >> 13;
	}

	public void SetBit13(uint value)
	{
		bits = (bits & 0xFFFFDFFF) | ((value << 13) & 0x2000);
	}

	public uint GetBit14()
	{
		// Despite its name, this reads a 15-bit field at bits 14–28, giving a result from 0 to
		// 0x7FFF.
		return (bits & 0x1FFFC000) >> 14;
	}

	public void SetBit14(uint value)
	{
		// Bits of value above the 15th are dropped: SetBit14(0x8001) shifts bit 15 up to bit 29,
		// outside the mask, so the field stores 1.
		bits = (bits & 0xE0003FFF) | ((value << 14) & 0x1FFFC000);
	}

	public BitFlags ReadFrom(BinaryReader reader)
	{
		// Replaces all 32 bits at once, consuming four bytes from the reader.
		bits = reader.ReadUInt32();
		// Being a struct, the caller receives a copy of the updated value.
		return this;
	}
}
