/*
 * Defines small structures read from binary streams: a point of three doubles, and a header that
 * packs three bit-fields into one uint ahead of a code and two doubles. It also defines a factory
 * override that returns a WrapperEntryHandler. Both ReadFrom methods fill the struct in place and
 * return a copy of it.
 */
using System.IO;

internal struct Point3D2
{
	public double X;

	public double Y;

	public double Z;

	public Point3D2 ReadFrom(BinaryReader reader)
	{
		X = reader.ReadDouble();
		Y = reader.ReadDouble();
		Z = reader.ReadDouble();
		// Returning this yields a copy of the struct. The caller's variable is also filled when
		// ReadFrom was called on a variable.
		return this;
	}
}

internal sealed class ItemFactory : TrackedElementBase
{
	protected override bool __n127abcc1e9173f73b8bd4f74()
	{
		return true;
	}

	internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
	{
		return new WrapperEntryHandler();
	}
}

internal struct PackedHeader3
{
	private uint packedBits;

	public uint Code;

	public double First;

	public double Second;

	public uint GetLowNibble()
	{
		// Bit layout: bits 0-3 hold the low nibble, bits 4-6 the middle field and bits 7-31 the
		// high field.
		uint result = packedBits & 0xFu;
		return result;
	}

	public void SetLowNibble(uint value)
	{
		// Values above 15 keep only their low 4 bits; for example, 0x13 stores 3.
		packedBits = (uint)((ulong)packedBits & 0xFFFFFFFFFFFFFFF0uL | ((ulong)value & 0xFuL));
	}

	public uint GetMiddleBits()
	{
		uint result = (packedBits & 0x70u) >> 4;
		return result;
	}

	public void SetMiddleBits(uint value)
	{
		// Keeps 3 bits of the value; for example, 9 stores 1, and the other fields are untouched.
		packedBits = (uint)((ulong)packedBits & 0xFFFFFFFFFFFFFF8FuL | ((ulong)(value << 4) & 0x70uL));
	}

	public uint GetHighBits()
	{
		uint num = (uint)((ulong)packedBits & 0xFFFFFFFFFFFFFF80uL);
		uint result = num >> 7;
		return result;
	}

	public void SetHighBits(uint value)
	{
		// Bits of the value above bit 24 are shifted out, and the low 7 bits are preserved.
		packedBits = (uint)((ulong)(packedBits & 0x7Fu) | ((ulong)(value << 7) & 0xFFFFFFFFFFFFFF80uL));
	}

	public PackedHeader3 ReadFrom(BinaryReader reader)
	{
		// Consumes 24 bytes, little-endian: two uints, then two doubles.
		packedBits = reader.ReadUInt32();
		Code = reader.ReadUInt32();
		First = reader.ReadDouble();
		Second = reader.ReadDouble();
		return this;
	}
}
