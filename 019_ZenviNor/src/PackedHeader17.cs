/*
 * Reads a 16-byte header: a packed uint, a uint Length and a double Timestamp. The packed uint
 * holds the version in bits 0–1, the compressed flag in bit 2 and the index in bits 3–31. For
 * example, 29 gives version 1, compressed 1 and index 3.
 */
using System.IO;

internal struct PackedHeader17
{
	private uint bits;

	public uint Length;

	public double Timestamp;

	public uint GetVersion()
	{
		return bits & 3u;
	}

	public void SetVersion(uint value)
	{
		bits = (bits & 0xFFFFFFFC) | (value & 3);
	}

	public uint GetCompressed()
	{
		return (bits & 4) >> 2;
	}

	public void SetCompressed(uint value)
	{
		bits = (bits & 0xFFFFFFFB) | ((value << 2) & 4);
	}

	public uint GetIndex()
	{
		return (bits & 0xFFFFFFF8) >> 3;
	}

	public void SetIndex(uint value)
	{
		bits = (bits & 7) | ((value << 3) & 0xFFFFFFF8);
	}

	public PackedHeader17 Read(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		Length = reader.ReadUInt32();
		Timestamp = reader.ReadDouble();
		return this;
	}
}
