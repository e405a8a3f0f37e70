/*
 * Reads a UInt64 key, then a double, and returns the filled struct.
 */
using System.IO;

internal struct RawPair
{
	public ulong Key;

	public double Value;

	public RawPair ReadFrom(BinaryReader reader)
	{
		Key = reader.ReadUInt64();
		Value = reader.ReadDouble();
		return this;
	}
}
