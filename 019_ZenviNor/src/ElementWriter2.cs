/*
 * Writes no data; a nonzero GetFlags5 value moves the stream position that many bytes from the
 * current position.
 */
using System.IO;

internal sealed class ElementWriter2 : SizedRecordWriter3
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
