/*
 * Reads a 16-bit flag word followed by exactly 42 signed bytes.
 */
using System.IO;

internal struct MetadataBlock
{
	public short flags;

	public sbyte[] data;

	public MetadataBlock ReadFrom(BinaryReader reader)
	{
		flags = reader.ReadInt16();
		data = new sbyte[42];
		for (int i = 0; i < 42; i++)
		{
			data[i] = reader.ReadSByte();
		}
		return this;
	}
}
