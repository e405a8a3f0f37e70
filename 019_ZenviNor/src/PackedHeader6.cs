/*
 * Splits one 32-bit word into a 6-bit tag (0–63) in the low bits and a 26-bit length above it. The
 * setters mask their input, so oversized values are truncated.
 */
using System.IO;

internal struct PackedHeader6
{
	private uint bits;

	public uint GetTag()
	{
		return bits & 0x3F;
	}

	public void SetTag(uint value)
	{
		bits = (uint)((long)bits & -64L) | (value & 0x3F);
	}

	public uint GetLength()
	{
		return (uint)((bits & 0xFFFFFFC0u) >> 6);
	}

	public void SetLength(uint value)
	{
		bits = (uint)((long)bits & 0x3F) | ((value << 6) & 0xFFFFFFC0u);
	}

	public PackedHeader6 ReadFrom(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		return this;
	}
}
