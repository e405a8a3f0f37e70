/*
 * Reads and writes a twelve-field header as consecutive 16-bit integers through BinaryReader and
 * BinaryWriter, which are little-endian. Reading always takes 24 bytes. ReadHeader and WriteHeader
 * visit the fields in the same order, and that order must stay matched for a written header to
 * read back. Anchor and style are cast between short and their own types.
 */
using System.IO;

internal sealed class HeaderIO
{
	public static RecordHeader ReadHeader(BinaryReader reader)
	{
		RecordHeader header = new RecordHeader();
		header.SetKind(reader.ReadInt16());
		header.SetAnchor((ReferenceBlock)reader.ReadInt16());
		header.SetStyle((StyleData)reader.ReadInt16());
		header.SetWidth(reader.ReadInt16());
		header.SetHeight(reader.ReadInt16());
		header.SetDepth(reader.ReadInt16());
		header.SetOffsetX(reader.ReadInt16());
		header.SetOffsetY(reader.ReadInt16());
		header.SetOffsetZ(reader.ReadInt16());
		header.SetScale(reader.ReadInt16());
		header.SetRotation(reader.ReadInt16());
		header.SetFlags(reader.ReadInt16());
		return header;
	}

	public static void WriteHeader(BinaryWriter writer, RecordHeader header)
	{
		// Only anchor and style are cast to short here, so each other getter's return type decides
		// how many bytes it writes.
		writer.Write(header.GetKind());
		writer.Write((short)header.GetAnchor());
		writer.Write((short)header.GetStyle());
		writer.Write(header.GetWidth());
		writer.Write(header.GetHeight());
		writer.Write(header.GetDepth());
		writer.Write(header.GetOffsetX());
		writer.Write(header.GetOffsetY());
		writer.Write(header.GetOffsetZ());
		writer.Write(header.GetScale());
		writer.Write(header.GetRotation());
		writer.Write(header.GetFlags());
	}
}
