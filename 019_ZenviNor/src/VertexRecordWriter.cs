/*
 * Writes a CellKey record: the shared header, five key fields, the owner table, and then a
 * BlockEntry built from the record's start position and the key fields.
 */
using System.IO;

internal sealed class VertexRecordWriter : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
	{
		// The position is captured before the header is written, so the trailing BlockEntry
		// records where this record starts.
		long position = writer.BaseStream.Position;
		BinaryPayloadWriter.WriteHeader(key, writer);
		CellKey cellKey = (CellKey)key;
		writer.Write(cellKey.GetRow());
		writer.Write(cellKey.GetColumn());
		writer.Write(cellKey.GetLevel());
		writer.Write(cellKey.GetIndex());
		writer.Write(cellKey.GetMask());
		new TableWriter2().WriteBinary(writer, cellKey.GetOwner());
		new BlockEntry(position, cellKey.GetRevision(), cellKey.GetColumn(), cellKey.GetLevel(), cellKey.GetIndex(), cellKey.GetMask(), default(ParameterMode)).WriteEntry(writer, cellKey.GetExtra());
		return true;
	}
}
