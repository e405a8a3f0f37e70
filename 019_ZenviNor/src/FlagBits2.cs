/*
 * Packs six fields into one 32-bit word: four single bits, a two-bit field at bits 4–5 and a
 * 26-bit field from bit 6 up. A separate extraValue sits alongside the word, and Read loads both.
 */
using System.IO;

internal struct FlagBits2
{
	private uint bits;

	public uint extraValue;

	public uint GetBit0()
	{
		return bits & 1u;
	}

	public void SetBit0(uint value)
	{
		bits = (bits & 0xFFFFFFFEu) | (value & 1u);
	}

	public uint GetBit1()
	{
		return (bits & 2u) >> 1;
	}

	public void SetBit1(uint value)
	{
		bits = (bits & 0xFFFFFFFDu) | (value << 1 & 2u);
	}

	public uint GetBit2()
	{
		return (bits & 4u) >> 2;
	}

	public void SetBit2(uint value)
	{
		bits = (bits & 0xFFFFFFFBu) | (value << 2 & 4u);
	}

	public uint GetBit3()
	{
		return (bits & 8u) >> 3;
	}

	public void SetBit3(uint value)
	{
		bits = (bits & 0xFFFFFFF7u) | (value << 3 & 8u);
	}

	public uint GetBits4To5()
	{
		return (bits & 0x30u) >> 4;
	}

	public void SetBits4To5(uint value)
	{
		// Each setter clears its field with an inverted mask and ORs in the value masked to the
		// field's width, so oversized input is truncated. For example, SetBits4To5(5) gives 5<<4 =
		// 0x50, masked to 0x10, so the field reads back as 1.
		bits = (bits & 0xFFFFFFCFu) | (value << 4 & 0x30u);
	}

	public uint GetHighBits()
	{
		return (bits & 0xFFFFFFC0u) >> 6;
	}

	public void SetHighBits(uint value)
	{
		bits = (bits & 0x3Fu) | (value << 6 & 0xFFFFFFC0u);
	}

	/// <summary>
	/// Reads two little-endian uint32 values, bits first and then extraValue, and returns a copy of
	/// the filled struct.
	/// </summary>
	public FlagBits2 Read(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		extraValue = reader.ReadUInt32();
		return this;
	}
}
