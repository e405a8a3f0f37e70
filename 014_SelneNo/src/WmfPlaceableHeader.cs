/*
 * Holds the fields of a placeable metafile header. The constructor reads them in a fixed order,
 * and WriteContent writes them back in that same order: version, left, top, right, units, bottom,
 * flags, nine reserved shorts, then checksum. Keeping both orders in step lets a header that is
 * read and then written produce the same sequence of values.
 */
using System;

internal sealed class WmfPlaceableHeader : ContentWriter
{
	internal uint Version;
	internal short Left;
	internal short Top;
	internal short Right;
	internal ushort Units;
	internal short Bottom;
	internal short Flags;
	internal short Reserved1;
	internal short Reserved2;
	internal short Reserved3;
	internal short Reserved4;
	internal short Reserved5;
	internal short Reserved6;
	internal short Reserved7;
	internal short Reserved8;
	internal short Reserved9;
	internal ushort Checksum;

	internal WmfPlaceableHeader(BigEndianReader4 reader)
	{
		Version = reader.ReadUInt32();
		// Only version 65536 is accepted; any other value throws NotSupportedException right after
		// the first four bytes, before any other field is read.
		if (Version != 65536u)
		{
			throw new NotSupportedException(StringDecoder.DecodeString(313136532));
		}
		Left = reader.ReadInt16();
		Top = reader.ReadInt16();
		Right = reader.ReadInt16();
		Units = reader.ReadUInt16();
		Bottom = reader.ReadInt16();
		Flags = reader.ReadInt16();
		// The reserved values are stored and written back unchanged, so they round-trip with the
		// rest of the header.
		Reserved1 = reader.ReadInt16();
		Reserved2 = reader.ReadInt16();
		Reserved3 = reader.ReadInt16();
		Reserved4 = reader.ReadInt16();
		Reserved5 = reader.ReadInt16();
		Reserved6 = reader.ReadInt16();
		Reserved7 = reader.ReadInt16();
		Reserved8 = reader.ReadInt16();
		Reserved9 = reader.ReadInt16();
		Checksum = reader.ReadUInt16();
	}

	internal override void WriteContent(EndianBinaryWriter writer)
	{
		writer.WriteUInt32(Version);
		writer.WriteInt16(Left);
		writer.WriteInt16(Top);
		writer.WriteInt16(Right);
		writer.WriteInt16(Units);
		writer.WriteInt16(Bottom);
		writer.WriteInt16(Flags);
		writer.WriteInt16(Reserved1);
		writer.WriteInt16(Reserved2);
		writer.WriteInt16(Reserved3);
		writer.WriteInt16(Reserved4);
		writer.WriteInt16(Reserved5);
		writer.WriteInt16(Reserved6);
		writer.WriteInt16(Reserved7);
		writer.WriteInt16(Reserved8);
		writer.WriteInt16(Reserved9);
		writer.WriteInt16(Checksum);
	}
}
