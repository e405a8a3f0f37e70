/*
 * Wraps the element as a PaddedRecord and skips GetFlags5 bytes from the current stream position.
 * The caller's element is replaced by the wrapper.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.IO;

internal sealed class PaddedRecordReader : RecordReader11
{
	protected override bool ReadBody(ref RecordBase3 element, BinaryReader br)
	{
		PaddedRecord record = new PaddedRecord(element);
		if (record.GetFlags5() != 0)
		{
			br.BaseStream.Seek(record.GetFlags5(), SeekOrigin.Current);
		}
		element = record;
		return true;
	}
}
