/*
 * Writes an Int16Pair record to a BinaryWriter as its first value, then its second.
 */
using System.IO;

internal sealed class BinaryRecordWriter2 : RecordWriterBase2
{
	public BinaryRecordWriter2()
	{
	}

	internal override void WriteRecord(Record3 record, BinaryWriter writer)
	{
		Int16Pair payload = (Int16Pair)record;
		writer.Write(payload.FirstValue);
		writer.Write(payload.SecondValue);
	}
}
