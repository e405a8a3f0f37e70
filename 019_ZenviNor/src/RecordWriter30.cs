/*
 * Writes no bytes; a nonzero GetFlags5 value moves the stream forward by that many bytes, which
 * needs a seekable stream.
 */
using System.IO;

internal sealed class RecordWriter30 : SizedRecordWriter3
{
	protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
	{
		if (record.GetFlags5() != 0)
		{
			writer.BaseStream.Seek((long)record.GetFlags5(), SeekOrigin.Current);
		}
		return true;
	}
}
