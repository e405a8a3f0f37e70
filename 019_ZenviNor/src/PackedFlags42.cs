/*
 * Splits one 32-bit word into a 3-bit mode in bits 0–2 and a 29-bit level in bits 3–31;
 * ReadPackedFlags loads the word from four bytes and returns a copy.
 */
using System.IO;

internal struct PackedFlags42
{
	private uint bits;

	public uint GetMode()
	{
		return bits & 7u;
	}

	public void SetMode(uint value)
	{
		bits = (uint)((ulong)(bits & 0xFFFFFFFFFFFFFFF8uL) | ((ulong)value & 7uL));
	}

	public uint GetLevel()
	{
		return (uint)(bits & 0xFFFFFFFFFFFFFFF8uL) >> 3;
	}

	public void SetLevel(uint value)
	{
		bits = (uint)((ulong)(bits & 7) | (((ulong)value << 3) & 0xFFFFFFFFFFFFFFF8uL));
	}

	public PackedFlags42 ReadPackedFlags(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		return this;
	}
}
