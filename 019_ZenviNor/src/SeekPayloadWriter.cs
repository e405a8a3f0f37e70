/*
 * Writes no data for a record. A nonzero GetFlags5 value moves the stream forward that many bytes
 * from its current position.
 */
using System.IO;

internal sealed class SeekPayloadWriter : SizedRecordWriter3
{
	protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
	{
		if (record.GetFlags5() != 0)
			writer.BaseStream.Seek((long)record.GetFlags5(), SeekOrigin.Current);
		return true;
	}
}
