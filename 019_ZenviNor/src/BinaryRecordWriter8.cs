/*
 * Writes a move-to record: the shared header first, then the record's target point through
 * PairSerializer4.
 */
using System.IO;

internal sealed class BinaryRecordWriter8 : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
	{
		WriteHeader(key, writer);
		// The cast throws InvalidCastException when the key is not an EmfMoveToRecord.
		EmfMoveToRecord record = (EmfMoveToRecord)key;
		PairSerializer4 serializer = new PairSerializer4();
		serializer.WriteTo(writer, record.GetTarget());
		return true;
	}
}
