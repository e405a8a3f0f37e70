/*
 * Packs sixteen one-bit flags into a single ushort that Read loads from a binary stream as one
 * little-endian 16-bit value. Each getter masks its bit and shifts it down, so it returns only 0
 * or 1. Each setter clears its bit with a mask that has only that bit off, then ORs in the lowest
 * bit of the argument shifted into place, leaving the other fifteen bits untouched.
 */
using System.IO;

internal struct FlagSet16
{
	private ushort flags;

	public ushort GetFlagBit0()
	{
		return (ushort)(flags & 1);
	}

	/// <summary>
	/// Only bit 0 of temp counts: SetFlagBit0(2) clears the flag and SetFlagBit0(3) sets it.
	/// </summary>
	public void SetFlagBit0(ushort temp)
	{
		flags = (ushort)(((uint)flags & 0xFFFEu) | ((uint)temp & 1u));
	}

	public ushort GetFlagBit1()
	{
		return (ushort)((ushort)(flags & 2) >> 1);
	}

	public void SetFlagBit1(ushort temp)
	{
		// The same pattern one place up: 0xFFFD clears bit 1 before the new bit is ORed in.
		flags = (ushort)(((uint)flags & 0xFFFDu) | (((uint)temp & 1u) << 1));
	}

	public ushort GetFlagBit2()
	{
		return (ushort)((ushort)(flags & 4) >> 2);
	}

	public void SetFlagBit2(ushort temp)
	{
		flags = (ushort)(((uint)flags & 0xFFFBu) | (((uint)temp & 1u) << 2));
	}

	public ushort GetFlagBit3()
	{
		return (ushort)((ushort)(flags & 8) >> 3);
	}

	public void SetFlagBit3(ushort temp)
	{
		flags = (ushort)(((uint)flags & 0xFFF7u) | (((uint)temp & 1u) << 3));
	}

	public ushort GetFlagBit4()
	{
		return (ushort)((ushort)(flags & 0x10) >> 4);
	}

	public void SetFlagBit4(ushort temp)
	{
		flags = (ushort)(((uint)flags & 0xFFEFu) | (((uint)temp & 1u) << 4));
	}

	public ushort GetFlagBit5()
	{
		return (ushort)((ushort)(flags & 0x20) >> 5);
	}

	public void SetFlagBit5(ushort temp)
	{
		flags = (ushort)(((uint)flags & 0xFFDFu) | (((uint)temp & 1u) << 5));
	}

	public ushort GetFlagBit6()
	{
		return (ushort)((ushort)(flags & 0x40) >> 6);
	}

	public void SetFlagBit6(ushort temp)
	{
		flags = (ushort)(((uint)flags & 0xFFBFu) | (((uint)temp & 1u) << 6));
	}

	public ushort GetFlagBit7()
	{
		return (ushort)((ushort)(flags & 0x80) >> 7);
	}

	public void SetFlagBit7(ushort temp)
	{
		flags = (ushort)(((uint)flags & 0xFF7Fu) | (((uint)temp & 1u) << 7));
	}

	public ushort GetFlagBit8()
	{
		return (ushort)((ushort)(flags & 0x100) >> 8);
	}

	public void SetFlagBit8(ushort temp)
	{
		flags = (ushort)(((uint)flags & 0xFEFFu) | (((uint)temp & 1u) << 8));
	}

	public ushort GetFlagBit9()
	{
		return (ushort)((ushort)(flags & 0x200) >> 9);
	}

	public void SetFlagBit9(ushort temp)
	{
		flags = (ushort)(((uint)flags & 0xFDFFu) | (((uint)temp & 1u) << 9));
	}

	public ushort GetFlagBit10()
	{
		return (ushort)((ushort)(flags & 0x400) >> 10);
	}

	public void SetFlagBit10(ushort temp)
	{
		flags = (ushort)(((uint)flags & 0xFBFFu) | (((uint)temp & 1u) << 10));
	}

	public ushort GetFlagBit11()
	{
		return (ushort)((ushort)(flags & 0x800) >> 11);
	}

	public void SetFlagBit11(ushort temp)
	{
		flags = (ushort)(((uint)flags & 0xF7FFu) | (((uint)temp & 1u) << 11));
	}

	public ushort GetFlagBit12()
	{
		return (ushort)((ushort)(flags & 0x1000) >> 12);
	}

	public void SetFlagBit12(ushort temp)
	{
		flags = (ushort)(((uint)flags & 0xEFFFu) | (((uint)temp & 1u) << 12));
	}

	public ushort GetFlagBit13()
	{
		return (ushort)((ushort)(flags & 0x2000) >> 13);
	}

	public void SetFlagBit13(ushort temp)
	{
		flags = (ushort)(((uint)flags & 0xDFFFu) | (((uint)temp & 1u) << 13));
	}

	public ushort GetFlagBit14()
	{
		return (ushort)((ushort)(flags & 0x4000) >> 14);
	}

	public void SetFlagBit14(ushort temp)
	{
		flags = (ushort)(((uint)flags & 0xBFFFu) | (((uint)temp & 1u) << 14));
	}

	public ushort GetFlagBit15()
	{
		return (ushort)((ushort)(flags & 0x8000) >> 15);
	}

	public void SetFlagBit15(ushort temp)
	{
		// 0x7FFF clears the top bit; a temp of 1 shifted by 15 sets it to 0x8000.
		flags = (ushort)(((uint)flags & 0x7FFFu) | (((uint)temp & 1u) << 15));
	}

	/// <summary>
	/// Overwrites all sixteen flags at once; BinaryReader throws EndOfStreamException if fewer than
	/// two bytes remain.
	/// </summary>
	public FlagSet16 Read(BinaryReader binaryReader)
	{
		flags = binaryReader.ReadUInt16();
		// Returns a copy of the struct, so a caller working on a copy must keep the returned value
		// to see the flags just read.
		return this;
	}
}
