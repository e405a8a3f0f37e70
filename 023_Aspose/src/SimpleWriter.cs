/// <summary>
/// Writes only the record's header, with no body, and reports success.
/// </summary>
internal sealed class SimpleWriter : BinaryRecord
{
	public SimpleWriter()
	{
	}
	internal override bool WriteRecord(Record2 record, System.IO.BinaryWriter writer)
	{
		BinaryRecord.WriteHeader(record, writer);
		return true;
	}
}
