/*
 * Holds a bitmap file header and reads or writes its five fields in order: signature, file size,
 * two reserved words, then data offset.
 */
using System.IO;

internal sealed class BitmapFileHeader2
{
	internal uint FileSize;
	internal ushort Reserved1;
	internal ushort Reserved2;
	internal uint DataOffset;
	internal ushort Signature = 19778;
	internal BitmapFileHeader2()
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
		// The signed casts keep the same bits, so the written bytes match the unsigned fields.
		writer.Write((short)Signature);
		writer.Write((int)FileSize);
		writer.Write((short)Reserved1);
		writer.Write((short)Reserved2);
		writer.Write((int)DataOffset);
	}
}
