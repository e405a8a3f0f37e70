/*
 * Splits a 32-bit word into three one-bit flags (bits 0 to 2) and a 29-bit value above them, and
 * each setter masks its input so the other fields stay as they are. For example, the word 13 gives
 * bit0 1, bit1 0, bit2 1 and a high value of 1.
 */
using System.IO;

internal struct BitFieldFlags
{
	private uint bits;

	public uint GetFlagBit0()
	{
		return bits & 1u;
	}

	public void SetFlagBit0(uint value)
	{
		bits = (bits & 0xFFFFFFFEu) | (value & 1u);
	}

	public uint GetFlagBit1()
	{
		return (bits & 2u) >> 1;
	}

	public void SetFlagBit1(uint value)
	{
		bits = (bits & 0xFFFFFFFDu) | ((value << 1) & 2u);
	}

	public uint GetFlagBit2()
	{
		return (bits & 4u) >> 2;
	}

	public void SetFlagBit2(uint value)
	{
		bits = (bits & 0xFFFFFFFBu) | ((value << 2) & 4u);
	}

	public uint GetHighBits()
	{
		return (bits & 0xFFFFFFF8u) >> 3;
	}

	public void SetHighBits(uint value)
	{
		bits = (bits & 7u) | ((value << 3) & 0xFFFFFFF8u);
	}

	public BitFieldFlags ReadFrom(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		return this;
	}
}
