/*
 * Struct read as an Int16, a Double and an Int16, 12 bytes in all; Read fills the fields and
 * returns a copy.
 */
using System.IO;

internal struct PackedRecord6
{
	public short prefix;

	public double weight;

	public short suffix;

	public PackedRecord6 Read(BinaryReader reader)
	{
		prefix = reader.ReadInt16();
		weight = reader.ReadDouble();
		suffix = reader.ReadInt16();
		return this;
	}
}
