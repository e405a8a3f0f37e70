/*
 * Holds the fixed fields of a bitmap file header and reads or writes them as 14 little-endian
 * bytes, in one shared field order.
 */
using System.IO;

/// <summary>
/// The file header of a bitmap.
/// </summary>
internal sealed class BitmapFileHeader2
{
	internal uint FileSize;
	internal ushort Reserved1;
	internal ushort Reserved2;
	internal uint PixelDataOffset;
	internal ushort Signature = 19778;

	internal BitmapFileHeader2()
	{
	}

	internal void ReadFrom(BinaryReader reader)
	{
		Signature = reader.ReadUInt16();
		FileSize = reader.ReadUInt32();
		Reserved1 = reader.ReadUInt16();
		Reserved2 = reader.ReadUInt16();
		PixelDataOffset = reader.ReadUInt32();
	}

	internal void WriteTo(BinaryWriter writer)
	{
		// Signed casts pick the same-width Write overloads, so the bits written are unchanged.
		writer.Write((short)Signature);
		writer.Write((int)FileSize);
		writer.Write((short)Reserved1);
		writer.Write((short)Reserved2);
		writer.Write((int)PixelDataOffset);
	}
}
