/*
 * Reads two unsigned 64-bit values and then two doubles, in that order, and returns the filled
 * copy.
 */
using System.IO;

internal struct RawRecord2
{
	private ulong firstId;

	private ulong secondId;

	private double firstValue;

	private double secondValue;

	public RawRecord2 Read(BinaryReader reader)
	{
		firstId = reader.ReadUInt64();
		secondId = reader.ReadUInt64();
		firstValue = reader.ReadDouble();
		secondValue = reader.ReadDouble();
		return this;
	}
}
