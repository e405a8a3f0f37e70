/*
 * Reads one signed 16-bit value and converts it to a PackedFlags163 by passing it, cast to ushort,
 * to SetBit14.
 */
using System.IO;

internal struct UriReference
{
	public short rawOffset;

	public PackedFlags163 ToUri()
	{
		PackedFlags163 result = default(PackedFlags163);
		result.SetBit14((ushort)rawOffset);
		return result;
	}

	public UriReference Read(BinaryReader reader)
	{
		rawOffset = reader.ReadInt16();
		return this;
	}
}
