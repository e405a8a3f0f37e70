/// <summary>
/// Wraps the record as a SizedRecord, seeks forward past GetFlags5() bytes to skip that body, and
/// reports success; a non-zero size needs a seekable stream.
/// </summary>
internal sealed class HeaderSkippingReader : RecordReader11
{
	protected override bool ReadBody(ref RecordBase3 record, System.IO.BinaryReader reader)
	{
		SizedRecord sized = new SizedRecord(record);
		if (sized.GetFlags5() != 0)
		{
			reader.BaseStream.Seek((long)sized.GetFlags5(), System.IO.SeekOrigin.Current);
		}
		record = sized;
		return true;
	}
}
