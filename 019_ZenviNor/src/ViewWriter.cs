/*
 * Writes a create-pen record in a fixed order: the shared header, then the pen color written
 * directly, then the brush through a table entry writer.
 */
using System.IO;

internal sealed class ViewWriter : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey entry, BinaryWriter writer)
	{
		BinaryPayloadWriter.WriteHeader(entry, writer);
		CreatePenRecord record = (CreatePenRecord)entry;
		writer.Write(record.GetPenColor());
		new TableEntryWriter().WriteBinary(writer, record.GetBrush());
		return true;
	}
}
