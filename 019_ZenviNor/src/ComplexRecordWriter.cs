/*
 * Writes the shared header, then a VersionedRecord3's key, revision, timestamp and payload in that
 * order, passing the key and the payload to their own writers. It always returns true.
 */
using System.IO;

internal sealed class ComplexRecordWriter : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
	{
		BinaryPayloadWriter.WriteHeader(key, writer);
		VersionedRecord3 record = (VersionedRecord3)key;
		new BrushWriter2().WriteTo(writer, record.GetKey());
		writer.Write(record.GetRevision());
		writer.Write(record.GetTimestamp());
		new DimensionWriter2().WriteBinary(writer, record.GetPayload());
		return true;
	}
}
