/*
 * Writes no bytes; it moves the stream forward by GetFlags5 bytes, or leaves it in place when that
 * value is zero.
 */
using System.IO;

internal sealed class SkipRecordWriter : SizedRecordWriter3
{
	protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
	{
		if (record.GetFlags5() != 0)
		{
			writer.BaseStream.Seek(record.GetFlags5(), SeekOrigin.Current);
		}
		return true;
	}
}
