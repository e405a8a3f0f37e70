/*
 * Writes no bytes for a record. A nonzero GetFlags5 value advances the stream by that many
 * positions from the current one.
 */
using System.IO;

internal sealed class ForwardSeekWriter : SizedRecordWriter3
{
	protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
	{
		if (record.GetFlags5() != 0)
			writer.BaseStream.Seek((long)record.GetFlags5(), SeekOrigin.Current);
		return true;
	}
}
