/*
 * Replaces the caller's record with a SkipRecord wrapper through the ref parameter. When its
 * GetFlags5 value is nonzero, the stream moves forward by that many bytes so the body is passed
 * over unread.
 */
using System.IO;

internal sealed class LengthPrefixedReader2 : RecordReader11
{
	protected override bool ReadBody(ref RecordBase3 record, BinaryReader reader)
	{
		var skipped = new SkipRecord(record);
		if (skipped.GetFlags5() != 0)
			reader.BaseStream.Seek((long)skipped.GetFlags5(), SeekOrigin.Current);
		record = skipped;
		return true;
	}
}
