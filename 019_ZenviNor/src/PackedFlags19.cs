/*
 * Packs eight one-bit flags (bits 0–7) and a 24-bit high field (bits 8–31) into one uint, which
 * ReadFrom fills from a little-endian UInt32.
 */
using System.IO;

internal struct PackedFlags19
{
	private uint bits;

	public uint GetFlag0()
	{
		return bits & 1u;
	}

	public void SetFlag0(uint value)
	{
		// The mask clears bit 0 before the new bit is ORed in, and only the lowest bit of value
		// counts, so SetFlag0(3) stores 1. The other flag setters follow the same pattern at their
		// own positions.
		bits = (uint)((bits & -2) | (value & 1));
	}

	public uint GetFlag1()
	{
		return (bits & 2) >> 1;
	}

	public void SetFlag1(uint value)
	{
		bits = (uint)((bits & -3) | ((value << 1) & 2));
	}

	public uint GetFlag2()
	{
		return (bits & 4) >> 2;
	}

	public void SetFlag2(uint value)
	{
		bits = (uint)((bits & -5) | ((value << 2) & 4));
	}

	public uint GetFlag3()
	{
		return (bits & 8) >> 3;
	}

	public void SetFlag3(uint value)
	{
		bits = (uint)((bits & -9) | ((value << 3) & 8));
	}

	public uint GetFlag4()
	{
		return (bits & 0x10) >> 4;
	}

	public void SetFlag4(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFEF) | ((value << 4) & 0x10));
	}

	public uint GetFlag5()
	{
		return (bits & 0x20) >> 5;
	}

	public void SetFlag5(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFDF) | ((value << 5) & 0x20));
	}

	public uint GetFlag6()
	{
		return (bits & 0x40) >> 6;
	}

	public void SetFlag6(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFBF) | ((value << 6) & 0x40));
	}

	public uint GetFlag7()
	{
		return (bits & 0x80) >> 7;
	}

	public void SetFlag7(uint value)
	{
		bits = (uint)((bits & 0xFFFFFF7F) | ((value << 7) & 0x80));
	}

	public uint GetFlagsHigh()
	{
		return (bits & 0xFFFFFF00u) >> 8;
	}

	public void SetFlagsHigh(uint value)
	{
		// The low byte of flags is kept, and only the low 24 bits of value survive the shift, so
		// 0x1000001 is stored as 1.
		bits = (uint)((bits & 0xFF) | ((value << 8) & 0xFFFFFF00u));
	}

	/// <summary>
	/// Because this is a struct, the read changes the variable it is called on and returns a copy
	/// of the result.
	/// </summary>
	public PackedFlags19 ReadFrom(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		return this;
	}
}
