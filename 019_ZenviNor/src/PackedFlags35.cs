/*
 * Packs six fields into one uint: single bits A (bit 0), B (bit 1), D (bit 8) and E (bit 9),
 * six-bit C (bits 2 to 7) and 22-bit F (bits 10 to 31). Each setter clears its field and masks the
 * shifted input, so excess bits are dropped.
 */
using System.IO;

internal struct PackedFlags35
{
	private uint bits;

	public uint GetFlagA()
	{
		return bits & 1u;
	}

	public void SetFlagA(uint value)
	{
		bits = (bits & 0xFFFFFFFEu) | (value & 1u);
	}

	public uint GetFlagB()
	{
		return (bits & 2u) >> 1;
	}

	public void SetFlagB(uint value)
	{
		bits = (bits & 0xFFFFFFFDu) | ((value << 1) & 2u);
	}

	public uint GetFieldC()
	{
		return (bits & 0xFCu) >> 2;
	}

	public void SetFieldC(uint value)
	{
		// Values wrap to six bits: SetFieldC(65) shifts to 0x104, masks to 0x04, so GetFieldC
		// returns 1.
		bits = (bits & 0xFFFFFF03u) | ((value << 2) & 0xFCu);
	}

	public uint GetFlagD()
	{
		return (bits & 0x100u) >> 8;
	}

	public void SetFlagD(uint value)
	{
		bits = (bits & 0xFFFFFEFFu) | ((value << 8) & 0x100u);
	}

	public uint GetFlagE()
	{
		return (bits & 0x200u) >> 9;
	}

	public void SetFlagE(uint value)
	{
		bits = (bits & 0xFFFFFDFFu) | ((value << 9) & 0x200u);
	}

	public uint GetFieldF()
	{
		return (bits & 0xFFFFFC00u) >> 10;
	}

	public void SetFieldF(uint value)
	{
		bits = (bits & 0x3FFu) | ((value << 10) & 0xFFFFFC00u);
	}

	public PackedFlags35 ReadFrom(BinaryReader breader)
	{
		bits = breader.ReadUInt32();
		// Returns a copy of the struct after loading all 32 bits.
		return this;
	}
}
