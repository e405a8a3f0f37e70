/*
 * Writes a PayloadRecord as two parts in a fixed order; any other Record2 type makes the cast
 * throw.
 */
using System.IO;

internal sealed class RecordSerializer5 : RecordWriter4
{
	public RecordSerializer5()
	{
	}

	internal override void Write(BinaryWriter writer, Record2 record)
	{
		PayloadRecord payloadRecord = (PayloadRecord)record;
		new XaSerializer().Write(writer, payloadRecord.d());
		EntryPayloadWriter.d(writer, payloadRecord.jwm());
	}
}
