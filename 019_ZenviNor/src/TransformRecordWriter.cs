/*
 * Writes the shared record header, then four values read from the record cast to tvn in a fixed
 * order, and always reports success.
 */
using System.IO;
internal sealed class TransformRecordWriter : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey record, System.IO.BinaryWriter writer)
	{
		BinaryPayloadWriter.WriteHeader(record, writer);
		tvn transform = (tvn)record;
		writer.Write(transform.dvod());
		writer.Write(transform.dvof());
		writer.Write(transform.dvoh());
		writer.Write(transform.dvoj());
		return true;
	}
}
