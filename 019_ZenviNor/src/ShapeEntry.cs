/*
 * A 24-byte record of a 32-bit flag word, a 32-bit length and two doubles, read in that order. The
 * flag word holds single bits 0, 1, 4 and 5, a 2-bit field at bits 2 and 3, and a 26-bit field
 * from bit 6 up.
 */
using System.IO;

internal struct ShapeEntry
{
	private uint flags;

	public uint length;

	public double startX;

	public double startY;

	public uint GetFlagBit0()
	{
		return flags & 1u;
	}

	public void SetFlagBit0(uint temp)
	{
		flags = (uint)((long)flags & -2L) | (temp & 1);
	}

	public uint GetFlagBit1()
	{
		return (flags & 2) >> 1;
	}

	public void SetFlagBit1(uint temp)
	{
		flags = (uint)((long)flags & -3L) | ((temp & 1) << 1);
	}

	public uint GetFlagBits2To3()
	{
		return (flags & 0xC) >> 2;
	}

	public void SetFlagBits2To3(uint temp)
	{
		// -13 clears bits 2 and 3; temp keeps only two bits, so 5 stores 1.
		flags = (uint)((long)flags & -13L) | ((temp & 3) << 2);
	}

	public uint GetFlagBit4()
	{
		return (flags & 0x10) >> 4;
	}

	public void SetFlagBit4(uint temp)
	{
		flags = (uint)((long)flags & -17L) | ((temp & 1) << 4);
	}

	public uint GetFlagBit5()
	{
		return (flags & 0x20) >> 5;
	}

	public void SetFlagBit5(uint temp)
	{
		flags = (uint)((long)flags & -33L) | ((temp & 1) << 5);
	}

	public uint GetFlagBits6Plus()
	{
		return (flags & 0xFFFFFFC0u) >> 6;
	}

	public void SetFlagBits6Plus(uint temp)
	{
		// Only the low 26 bits of temp fit; the low six flag bits are kept.
		flags = flags & 0x3Fu | ((temp & 0x3FFFFFF) << 6);
	}

	public ShapeEntry Read(BinaryReader binaryReader)
	{
		flags = binaryReader.ReadUInt32();
		length = binaryReader.ReadUInt32();
		startX = binaryReader.ReadDouble();
		startY = binaryReader.ReadDouble();
		return this;
	}
}
