/*
 * Packs five fields into one 32-bit word: bit 0, bit 1, a 4-bit field in bits 2–5, another in bits
 * 6–9, and a 22-bit field in bits 10–31. Each setter clears its slot and ORs in the masked value,
 * so extra bits are dropped; for example, SetField2(0x13) stores 3. ReadFrom loads four bytes.
 */
using System.IO;

internal struct PackedCounters
{
	private uint bits;

	public uint GetFlag0()
	{
		return bits & 1u;
	}

	public void SetFlag0(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFFEuL) | (value & 1u));
	}

	public uint GetFlag1()
	{
		return (bits & 2u) >> 1;
	}

	public void SetFlag1(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFFDuL) | ((value << 1) & 2));
	}

	public uint GetField2()
	{
		return (bits & 0x3Cu) >> 2;
	}

	public void SetField2(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFC3uL) | ((value << 2) & 0x3C));
	}

	public uint GetField6()
	{
		return (bits & 0x3C0u) >> 6;
	}

	public void SetField6(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFC3FuL) | ((value << 6) & 0x3C0));
	}

	public uint GetHighField()
	{
		return (uint)(bits & 0xFFFFFFFFFFFFFC00uL) >> 10;
	}

	public void SetHighField(uint value)
	{
		// The shift is done on uint, so the top 10 bits of value are lost before masking.
		bits = (uint)((bits & 0x3FFu) | ((value << 10) & 0xFFFFFFFFFFFFFC00uL));
	}

	public PackedCounters ReadFrom(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		return this;
	}
}
