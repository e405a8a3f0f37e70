/*
 * Packs three one-bit flags in bits 0–2 and a 13-bit payload in bits 3–15 into a 16-bit word.
 * Getters mask and shift, setters clear their slot and OR in the masked value, and ReadFrom loads
 * two bytes.
 */
using System.IO;

internal struct PackedFlags16
{
	private ushort bits;

	public ushort GetBit0()
	{
		return (ushort)(bits & 1u);
	}

	public void SetBit0(ushort value)
	{
		bits = (ushort)((bits & 0xFFFEu) | (value & 1u));
	}

	public ushort GetBit1()
	{
		return (ushort)((bits & 2u) >> 1);
	}

	public void SetBit1(ushort value)
	{
		bits = (ushort)((bits & 0xFFFDu) | ((value << 1) & 2u));
	}

	public ushort GetBit2()
	{
		return (ushort)((bits & 4u) >> 2);
	}

	public void SetBit2(ushort value)
	{
		bits = (ushort)((bits & 0xFFFBu) | ((value << 2) & 4u));
	}

	public ushort GetPayload()
	{
		return (ushort)((bits & 0xFFF8u) >> 3);
	}

	public void SetPayload(ushort value)
	{
		// Excess high bits are discarded. For example, SetPayload(0x2001) shifts to 0x10008, masks
		// to 0x0008, and GetPayload then returns 1.
		bits = (ushort)((bits & 7u) | ((value << 3) & 0xFFF8u));
	}

	public PackedFlags16 ReadFrom(BinaryReader reader)
	{
		bits = reader.ReadUInt16();
		return this;
	}
}
