using System.IO;

/// <summary>
/// Wraps the record and skips its data in the stream.
/// </summary>
internal sealed class SeekPastDataReader : RecordReaderBase
{
	internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
	{
		SkipWrapper wrapper = new SkipWrapper(record);
		record = wrapper;
		stream.Seek((long)(record.GetFlags() * 2u - 6u), SeekOrigin.Current);
		return true;
	}
}
