/*
 * Writes the shared record header, then the value returned by bnim on a got record.
 */
using System.IO;

internal sealed class BnimRecordWriter : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, BinaryWriter binaryWriter)
	{
		BinaryPayloadWriter.WriteHeader(key, binaryWriter);
		got record = (got)(object)key;
		binaryWriter.Write(record.bnim());
		return true;
	}
}
