/*
 * Reads a packed 32-bit word, a Tag and a Record body, and exposes the packed word as four bit
 * fields: kind in bits 0–2, level in bits 3–5, a one-bit flag in bit 6 and a 25-bit index in bits
 * 7–31.
 */
using System.IO;

internal struct PackedHeader10
{
	private uint bits;

	public uint Tag;

	public Record Body;

	public uint GetKind()
	{
		return bits & 7u;
	}

	public void SetKind(uint value)
	{
		// Each setter keeps the other fields and drops the high bits of a value that is too wide,
		// so SetKind(9) stores 1.
		bits = (uint)((long)bits & -8L) | (value & 7u);
	}

	public uint GetLevel()
	{
		return (bits & 0x38u) >> 3;
	}

	public void SetLevel(uint value)
	{
		bits = (uint)((long)(bits & 0xFFFFFFC7u) | ((value << 3) & 0x38));
	}

	public uint GetFlag()
	{
		return (bits & 0x40u) >> 6;
	}

	public void SetFlag(uint value)
	{
		bits = (uint)((long)(bits & 0xFFFFFFBFu) | ((value << 6) & 0x40));
	}

	public uint GetIndex()
	{
		return (bits & 0xFFFFFF80u) >> 7;
	}

	public void SetIndex(uint value)
	{
		bits = (bits & 0x7Fu) | ((value << 7) & 0xFFFFFF80u);
	}

	public PackedHeader10 ReadFrom(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		Tag = reader.ReadUInt32();
		Body = default(Record).ReadFrom(reader);
		return this;
	}
}
