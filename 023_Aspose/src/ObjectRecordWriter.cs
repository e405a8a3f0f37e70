/*
 * Writes an object record by passing its d() contents to an EntryWriter2 on the same writer.
 */
using System.IO;

internal sealed class ObjectRecordWriter : RecordWriterBase2
{
	public ObjectRecordWriter()
	{
	}

	internal override void WriteRecord(Record3 record, BinaryWriter writer)
	{
		pUe item = (pUe)(object)record;
		new EntryWriter2().WriteRecord(item.d(), writer);
	}
}
