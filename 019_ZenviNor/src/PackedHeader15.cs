/*
 * Splits one 32-bit word into a low flag bit and a 31-bit field above it. It also carries Checksum
 * and Timestamp values that are read with the word.
 */
using System.IO;

internal struct PackedHeader15
{
	private uint bits;

	public uint Checksum;

	public double Timestamp;

	public uint GetLowBit()
	{
		return bits & 1u;
	}

	public void SetLowBit(uint value)
	{
		bits = (bits & 0xFFFFFFFEu) | (value & 1u);
	}

	public uint GetHighBits()
	{
		return (bits & 0xFFFFFFFEu) >> 1;
	}

	public void SetHighBits(uint value)
	{
		bits = (bits & 1u) | (value << 1 & 0xFFFFFFFEu);
	}

	/// <summary>
	/// Consumes 16 bytes in order: the packed word, the uint32 checksum, then the 8-byte double.
	/// </summary>
	public PackedHeader15 Read(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		Checksum = reader.ReadUInt32();
		Timestamp = reader.ReadDouble();
		return this;
	}
}
