/*
 * Packs three unsigned fields into one 32-bit word: bits 0–2, bits 3–5 and bits 6–31. Each setter
 * masks its value to that field's width and leaves the other two fields unchanged.
 */
using System.IO;

internal struct BitFlags4
{
	private uint bits;

	public uint GetLowBits()
	{
		return bits & 7u;
	}

	public void SetLowBits(uint value)
	{
		bits = (uint)(bits & 18446744073709551608uL) | (value & 7u);
	}

	public uint GetMidBits()
	{
		return (bits & 0x38u) >> 3;
	}

	public void SetMidBits(uint value)
	{
		bits = (uint)(bits & 0xFFFFFFFFFFFFFFC7L) | ((value << 3) & 0x38u);
	}

	public uint GetHighBits()
	{
		return (uint)(bits & 18446744073709551552uL) >> 6;
	}

	public void SetHighBits(uint value)
	{
		bits = (uint)((bits & 0x3F) | ((value << 6) & 18446744073709551552uL));
	}

	/// <summary>
	/// Loads the whole word at once and returns a copy of the struct, so the result can be assigned
	/// or chained.
	/// </summary>
	public BitFlags4 Read(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		return this;
	}
}
