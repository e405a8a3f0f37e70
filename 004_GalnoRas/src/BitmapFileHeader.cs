/*
 * Reads and writes a fixed 14-byte header as five little-endian fields in one order. Write mirrors
 * Read field for field, so a change to one must be made in the other.
 */
using System.IO;

internal sealed class BitmapFileHeader
{
	internal ushort Signature = 19778;

	internal uint FileSize;

	internal ushort Reserved1;

	internal ushort Reserved2;

	internal uint DataOffset;

	internal BitmapFileHeader()
	{
	}

	internal void Read(BinaryReader reader)
	{
		Signature = reader.ReadUInt16();
		FileSize = reader.ReadUInt32();
		Reserved1 = reader.ReadUInt16();
		Reserved2 = reader.ReadUInt16();
		DataOffset = reader.ReadUInt32();
	}

	internal void Write(BinaryWriter writer)
	{
		// Casting to the signed type of the same width keeps the bits, so Write emits exactly the
		// bytes Read consumed.
		writer.Write((short)Signature);
		writer.Write((int)FileSize);
		writer.Write((short)Reserved1);
		writer.Write((short)Reserved2);
		writer.Write((int)DataOffset);
	}
}
